// The game's scene, built in code as the Unity editor would have saved it (scenes are not written here):
// managers, prefabs under an inactive holder, the panels and their buttons wired as in the inspector.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ButtonSystem;

public static class Scene
{
    /// <summary>
    /// Colour names in the order the chip groups are assigned below, blue first and yellow last.
    /// Each name is also the tag and sprite name of its chips, so the first letters B, C, G, O, P,
    /// W and Y tell chips apart on the printed boards.
    /// </summary>
    public static readonly string[] colours = { "Blue", "Cerulean", "Green", "Orange", "Pink", "White", "Yellow" };
    /// <summary>
    /// Ten sprites named by their digit, shared by every number display, so reading a display's
    /// sprite names gives its number.
    /// </summary>
    static Sprite[] digits;
    /// <summary>
    /// Holder for prefabs. It stays inactive, so the objects under it never run themselves, and the
    /// game makes copies of them.
    /// </summary>
    static Transform prefabs;

    /// <summary>Like entering play mode: fresh static state of the game, an empty engine, then the scene awakes.</summary>
    public static void Load()
    {
        Engine.Reset();
        // Static fields of every type in the game's assembly are reset, so a new load does not
        // keep instances, event subscribers or counters from a previous one.
        foreach (Type t in typeof(LevelManager).Assembly.GetTypes())
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                // Constants and readonly fields cannot be assigned, and fields of open generic
                // types cannot be set through reflection, so these are skipped.
                if (f.IsLiteral || f.IsInitOnly || t.IsGenericTypeDefinition) continue;
                // Unity objects, delegates (static events' backing fields included) and interfaces
                // become null, e.g. GameManagerScript.OnPointsChanged. Ints become 0, e.g.
                // GameManagerScript.score. Other types, such as the string key names, keep their
                // values.
                if (ft.IsInterface || typeof(Delegate).IsAssignableFrom(ft) || typeof(UnityEngine.Object).IsAssignableFrom(ft)) f.SetValue(null, null);
                else if (ft == typeof(int)) f.SetValue(null, 0);
            }
        }
        digits = new Sprite[10];
        for (int i = 0; i < 10; i++) digits[i] = new Sprite(i.ToString());

        var scene = new GameObject("Scene");
        // The scene is built under an inactive root, so no component awakes before everything is
        // wired. The scene.SetActive(true) near the end is the moment the scene starts.
        scene.SetActive(false);
        prefabs = Node("Prefabs", scene.transform).transform;
        // Deactivated separately, so the prefabs stay asleep even after the root is activated.
        prefabs.gameObject.SetActive(false);
        Transform managers = Node("Managers", scene.transform).transform;

        Node("GameManager", managers).AddComponent<GameManagerScript>();
        ObjectPoolScript pool = Node("ObjectPool", managers).AddComponent<ObjectPoolScript>();
        Node("Admob", managers).AddComponent<AdmobController>();
        Node("Purchaser", managers).AddComponent<Purchaser>();
        GameObject soundGO = Node("SoundManager", managers);
        AudioSource audio = soundGO.AddComponent<AudioSource>();
        SoundManager sound = soundGO.AddComponent<SoundManager>();
        sound.deniedClip = new AudioClip("denied");
        sound.blueOrOrangeDropClips = new[] { new AudioClip("drop blue or orange") };
        sound.whiteDropClips = new[] { new AudioClip("drop white") };
        sound.yellowDropClips = new[] { new AudioClip("drop yellow") };
        sound.greenOrPinkOrCerluanDropClips = new[] { new AudioClip("click, drop green, pink or cerulean") };
        sound.chipSelectClip = new AudioClip("select");
        sound.musicClip = new AudioClip("music");
        sound.winClip = new AudioClip("win");
        Node("LevelHandler", managers).AddComponent<LevelHandler>();

        LevelManager lm = Node("LevelManager", managers).AddComponent<LevelManager>();
        GameObject fieldPref = Node("Field", prefabs);
        // Two board sizes, sides 4 and 5, share one field prefab. Program's "set" and "call"
        // commands pick one by its side.
        lm.levelDetails = new[] { Details(fieldPref, FieldType.four, 4), Details(fieldPref, FieldType.five, 5) };
        ChipsGroup[] groups = new ChipsGroup[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            // Each colour gets a normal chip on layer 8 and a gray chip on layer 9.
            groups[i] = new ChipsGroup { go = Chip(colours[i], 8), grayGO = Chip(colours[i], 9) };
        }
        // This order must match colours. ObjectPoolScript indexes the groups with blue at
        // ChipsType 1 through yellow at 7, slot 0 being null.
        lm.blueGr = groups[0]; lm.ceruleanGr = groups[1]; lm.greenGr = groups[2]; lm.orangeGr = groups[3];
        lm.pinkGr = groups[4]; lm.whiteGr = groups[5]; lm.yellowGr = groups[6];
        lm.basePref = Node("Base", prefabs);
        // The base chip shares layer 8 with the normal chips and prints on the boards as "F", from
        // its tag.
        lm.basePref.tag = "FieldChip";
        lm.basePref.layer = 8;
        lm.basePref.AddComponent<SpriteRenderer>().sprite = new Sprite("base");
        lm.basePref.AddComponent<BoxCollider2D>();
        GameObject fieldPosGO = Node("FieldPos", scene.transform);
        // The target board's origin sits at x 8, while the play board's is at the scene origin.
        GameObject graPosGO = Node("GrayFieldPos", scene.transform, new Vector3(8f, 0f, 0f));
        lm.fieldPos = fieldPosGO.transform;
        lm.grayFieldTrans = graPosGO.transform;

        LevelStartCreator creator = Node("LevelStartCreator", managers).AddComponent<LevelStartCreator>();
        creator.midOfFinish = LevelStartCreator.MidOfFinish.yHalf;
        creator.traStart = LevelStartCreator.TragetStart.yHalf;
        creator.iterationNo = 20;
        creator.selNullProb = new[] { 4, 3, 2, 1, 1, 1 };
        creator.selGOProb = new[] { 4, 3, 2, 1, 1, 1 };
        creator.HardNess = 3f;
        ToughScript touch = Node("ToughScript", managers).AddComponent<ToughScript>();
        // A layer mask with only bit 8 set (256), the layer of the normal chips and the base, so
        // gray chips on layer 9 do not match it.
        touch.chipsLayer = 1 << 8;
        touch.selectedCol = new Color(0.6f, 0.6f, 0.6f, 1f);

        // The level pages, shown while the level list is open.
        GameObject levUI = Node("LevelUIManager", scene.transform, new Vector3(0f, 20f, 0f));
        // The page view starts hidden, 20 units above the boards. Its components do not awake when
        // the root activates, because this object itself is inactive.
        levUI.SetActive(false);
        GameObject holder = Node("UIHolder", levUI.transform);
        TouchScriptForLevelUI pages = levUI.AddComponent<TouchScriptForLevelUI>();
        pages.minMovementForMoveNext = 3f;
        pages.uiHolderTrans = holder.transform;
        pages.moveLerbRate = 20f;
        pages.clickCheckTime = 0.3f;
        LevelUIManager levUIManager = levUI.AddComponent<LevelUIManager>();
        // A list copy of the shared digit sprites.
        levUIManager.numSpriteList = new System.Collections.Generic.List<Sprite>(digits);
        levUIManager.startUITrans = Node("PagesStart", levUI.transform).transform;
        levUIManager.uiHolderGO = holder;
        levUIManager.uiParentPref = Page();
        // Masks for layers 8 and 9, the layers given to the normal and gray chip prefabs.
        levUIManager.chipLay = 1 << 8;
        levUIManager.grayLay = 1 << 9;

        // The panels, in drawing order.
        Transform canvas = Node("Canvas", scene.transform).transform;
        UIManagerScript ui = Node("UIManager", managers).AddComponent<UIManagerScript>();
        ui.graPosGO = graPosGO;
        ui.fieldPosGO = fieldPosGO;
        ui.levUIManagerGO = levUI;
        // By their names, index 0 is sound off and index 1 sound on.
        ui.soundSpriteSet = new[] { new Sprite("sound off"), new Sprite("sound on") };

        ui.gamePlayPannel = Node("gameplay", canvas);
        Button(ui.gamePlayPannel, "Clockwise", lm.ClockDirButton);
        Button(ui.gamePlayPannel, "AntiClockwise", lm.AntiClockDirButton);
        // The Levels buttons on the gameplay and game over panels both switch to the level list.
        Button(ui.gamePlayPannel, "Levels", () => ui.SetActivePannel(ui.selectionPannel));
        ui.gameOverPannel = Node("game over", canvas);
        Button(ui.gameOverPannel, "Levels", () => ui.SetActivePannel(ui.selectionPannel));

        ui.menuPannel = Node("menu", canvas);
        MenuPannelScript menu = ui.menuPannel.AddComponent<MenuPannelScript>();
        menu.soundImg = Node("SoundImage", ui.menuPannel.transform).AddComponent<Image>();
        // Each name stands for a MenuPannelScript method with "Button" appended, so "Play" calls
        // PlayButton. CreateDelegate throws during Load if such a method does not exist.
        foreach (string handler in new[] { "Play", "MillionTheGame", "MillionTheMovie", "RemoveAds", "Gift", "Credit", "LeadersBoard",
            "Archievements", "FaceBook", "Twitter", "Mail", "Sound", "Purchase" })
        {
            // Listeners run in the order added: the click sound, then ClickButt with the button's
            // transform, then the menu handler.
            Button b = Button(ui.menuPannel, handler, () => sound.PlayClickSound());
            b.gameObject.AddComponent<Animator>();
            b.onClick.AddListener(() => ui.ClickButt(b.transform));
            b.onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), menu, handler + "Button"));
        }

        ui.selectionPannel = Node("level list", canvas);
        GameObject list = ui.selectionPannel;
        SelectionPannelScript selection = list.AddComponent<SelectionPannelScript>();
        SelectionUIPannelScript selectionUI = list.AddComponent<SelectionUIPannelScript>();
        ShowNumbers points = Numbers(Node("Points", list.transform));
        GameObject tiles = Node("Tiles", list.transform);
        // The Reward button's object is kept because the selection UI is handed it below as its
        // reward button.
        GameObject reward = Button(list, "Reward", selectionUI.ShowRewardedAd).gameObject;
        Button left = Button(list, "Left", selection.LeftMovButton);
        Button right = Button(list, "Right", selection.RightMovButton);
        Button(list, "Back", selectionUI.BackButton);
        Button(list, "UnLockPoint", selectionUI.UnLockPointButton);
        GameObject success = Node("reward success", list.transform);
        // Both popups start hidden. PopUpForUnlockPoints.SetPointsAndActivate is what shows the
        // unlock one.
        success.SetActive(false);
        Button(success, "OK", success.AddComponent<SimplePopUp>().OkButton);
        GameObject unlock = Node("unlock popup", list.transform);
        unlock.SetActive(false);
        PopUpForUnlockPoints popUp = unlock.AddComponent<PopUpForUnlockPoints>();
        popUp.showNumbers = Numbers(Node("Cost", unlock.transform));
        Button(unlock, "Unlock", popUp.UnlockButton);
        Button(unlock, "Close", popUp.CloseButton);
        selection.popUpForUnlockPoints = popUp;
        // Private serialized fields are filled by name through Set, as the inspector would fill
        // them.
        Set(selection, "nexBtn", right);
        Set(selection, "previousBtn", left);
        // The pool and the selection UI get the same tile prefab. The pool hands out tiles made
        // from it and takes them back when the level list is disabled or a level loads.
        pool.tilePref = Tile();
        Set(selectionUI, "contentParent", tiles.transform);
        Set(selectionUI, "tilePrefab", pool.tilePref);
        Set(selectionUI, "popUpForUnlockPoints", popUp);
        Set(selectionUI, "rewardSucessGO", success);
        Set(selectionUI, "rewardButtonGO", reward);
        Set(selectionUI, "showNumberPoints", points);

        ui.pointsPannel = Node("points shop", canvas);
        PointsPannelScript shop = ui.pointsPannel.AddComponent<PointsPannelScript>();
        // Each name maps to a PointsPannelScript method with "Button" appended, bound as a
        // parameterless Action.
        foreach (string handler in new[] { "Back", "TalbeRen", "SevenPoints", "NinePoints", "EighteenPoints", "ThirtySixPoints",
            "SeventyTwoPoints", "NintyNinePoints" })
        {
            Button(ui.pointsPannel, handler, (Action)Delegate.CreateDelegate(typeof(Action), shop, handler + "Button"));
        }
        // Every panel but the menu is hidden, so the game opens on the menu.
        foreach (GameObject panel in new[] { ui.gamePlayPannel, ui.gameOverPannel, ui.selectionPannel, ui.pointsPannel }) panel.SetActive(false);

        // Activating the root wakes the components in one go, except those under the inactive
        // prefab holder and page view.
        scene.SetActive(true);
        // This reads LevelHandler.instance, so it comes after activation. The last page index is
        // one less than the number of level sets.
        pages.maxIndex = LevelHandler.instance.levelSetList.Count - 1;
    }

    /// <summary>Fills a private [SerializeField] field, as Unity's serializer does.</summary>
    public static void Set(object target, string field, object value)
    {
        // Looks up an instance field, public or not, by its exact name. A wrong name makes
        // GetField return null, and the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static GameObject Node(string name, Transform parent, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        // The parent is set without keeping the world position, then the object is placed relative
        // to the parent, at zero by default.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    static Button Button(GameObject parent, string name, Action onClick)
    {
        Button b = Node(name, parent.transform).AddComponent<Button>();
        // Wrapped in a lambda because onClick takes a UnityAction, not an Action.
        b.onClick.AddListener(() => onClick());
        return b;
    }

    static LevelDetails Details(GameObject pref, FieldType type, int side)
    {
        // A zero startPoint puts cell 0,0 at the field transform's own position, which
        // Program.Layers prints as the board origin.
        return new LevelDetails
        {
            pref = pref, type = type, fieldCol = side, localScale = Vector3.one,
            moveRight = new Vector3(1f, 0f, 0f), moveLeft = new Vector3(0f, 1f, 0f), moveUp = new Vector3(0f, 0.15f, 0f), startPoint = Vector3.zero
        };
    }

    static GameObject Chip(string colour, int layer)
    {
        // Gray chips get " gray" appended to their name, e.g. "Blue gray", and the sprite takes
        // the same name.
        GameObject chip = Node(colour + (layer == 9 ? " gray" : ""), prefabs);
        chip.tag = colour;
        chip.layer = layer;
        chip.AddComponent<SpriteRenderer>().sprite = new Sprite(chip.name);
        chip.AddComponent<CircleCollider2D>().radius = 0.45f;
        // Every pooled prefab here, chips and tiles alike, carries a PoolObject.
        chip.AddComponent<PoolObject>();
        return chip;
    }

    static ShowNumbers Numbers(GameObject go)
    {
        ShowNumbers numbers = go.AddComponent<ShowNumbers>();
        numbers.numberSprites = digits;
        // Four digit images, so the display holds numbers up to four digits.
        numbers.imageArr = new Image[4];
        for (int i = 0; i < 4; i++) numbers.imageArr[i] = Node("Digit" + i, go.transform).AddComponent<Image>();
        return numbers;
    }

    static GameObject Tile()
    {
        GameObject tile = Node("Tile", prefabs);
        tile.AddComponent<PoolObject>();
        LevelTileUI tileUI = tile.AddComponent<LevelTileUI>();
        Button level = Node("Level", tile.transform).AddComponent<Button>();
        Button lockBtn = Node("Lock", tile.transform).AddComponent<Button>();
        // The text sits on the Level button's object. Program's "tile" command finds a tile by
        // this text.
        Set(tileUI, "lvlTxt", level.gameObject.AddComponent<Text>());
        Set(tileUI, "lvlBtn", level);
        Set(tileUI, "lockBtn", lockBtn);
        Set(tileUI, "lockGO", lockBtn.gameObject);
        return tile;
    }

    static GameObject Page()
    {
        GameObject page = Node("Page", prefabs);
        page.tag = "LevelUI";
        BoxCollider box = page.AddComponent<BoxCollider>();
        box.size = new Vector3(20f, 10f, 1f);
        ShowNumbersViaSpriteRen number = page.AddComponent<ShowNumbersViaSpriteRen>();
        number.numberSprites = digits;
        number.parentCol = box;
        number.spriteRenArr = new SpriteRenderer[4];
        // Digit i is placed at x = 3 - i, so Digit0 is rightmost and Digit3 leftmost. That is why
        // Program reads the array back to front.
        for (int i = 0; i < 4; i++) number.spriteRenArr[i] = Node("Digit" + i, page.transform, new Vector3(3 - i, 4f, 0f)).AddComponent<SpriteRenderer>();
        // The lock sprite sits two units above the page centre, below the digits at 4. Program
        // reports a page as locked while this object is active.
        number.lockSpRen = Node("Lock", page.transform, new Vector3(0f, 2f, 0f)).AddComponent<SpriteRenderer>();
        number.lockSpRen.sprite = new Sprite("lock");
        IntistiateLev preview = page.AddComponent<IntistiateLev>();
        preview.showNumbers = number;
        // The finish preview sits at x -9 and the start preview at x 1, both 3 units below the
        // page centre. IntistiateLev places the target and start chips under these.
        preview.finishTrans = Node("Finish", page.transform, new Vector3(-9f, -3f, 0f)).transform;
        preview.startTrans = Node("Start", page.transform, new Vector3(1f, -3f, 0f)).transform;
        return page;
    }
}

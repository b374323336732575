/*
 * Each test plays one job end to end from the fresh state GameTest sets up. It drives the scene
 * with Player text commands ("click", "tile", "tap", "key", "drag", "call", "set") or raw
 * Engine.Frame calls. It then checks open panels, screen text, prefs, Engine.log lines and the
 * chip lists. Boards are compared as strings: Layout gives one letter per cell after the first
 * side² entries of a list, and Cells builds the expected string. PlayerPrefs, the log and the
 * singletons are static and shared, so tests run one at a time, and Dispose fails any test that
 * logged an exception.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One test a job of the game, driven through the scene as a player or a level designer drives it.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Appended to "points: N" checks so that, for example, "points: 12" cannot also match a longer
    /// number such as "points: 120".
    /// </summary>
    static readonly string newLine = System.Environment.NewLine;

    [Fact]
    public void Start_ShowsTheMenuWithLevelOneOpenAndTheSavedSound()
    {
        // Written before Start so the menu must read the saved value at start-up rather than show
        // the default.
        PlayerPrefs.SetInt(GameManagerScript.audioStr, 0);
        Start();
        Assert.True(UI.menuPannel.activeSelf);
        Assert.False(UI.selectionPannel.activeSelf);
        // Prefs start empty, so this 1 proves start-up itself marks level 1 unlocked.
        Assert.Equal(1, Pref(LevelUIManager.unlockedLevStr + 1));
        Assert.Contains("sound image: sound off", player.Screen());
    }

    [Fact]
    public void LevelList_ShowsPointsEachLevelOnceRewardAndPreviews()
    {
        PlayerPrefs.SetInt(LevelUIManager.unlockepointsStr, 12);
        Start("click Play");
        string screen = player.Screen();
        Assert.Contains("points: 12" + newLine, screen);
        Assert.Contains("tiles: 1 2(locked) 3(locked) 4(locked) 5(locked)" + newLine, screen);
        Assert.Contains(Player.Buttons(), b => b.name == "Reward");
        // Level 1 has three chips on its start and three on its finish, so the first page holds
        // six live chips.
        Assert.Equal(6, LevelUIManager.instance.uiGOList[0].GetComponent<IntistiateLev>().childGOList.Count(c => c != null));
    }

    [Fact]
    public void OpeningALevelFromItsTile_ShowsBoardAndTargetInPlaceOfTheList()
    {
        Start("click Play", "tile 1");
        Assert.True(UI.gamePlayPannel.activeSelf);
        Assert.False(UI.selectionPannel.activeSelf);
        // Level 1 is 4×4×2, so 32 cells, numbered x + y·4 + layer·16: yellow at 16 sits on the
        // blue at (0,0), and the target puts it at 17, on the green at (1,0).
        Assert.Equal(Cells(32, 0, 'B', 1, 'G', 16, 'Y'), Layout(LevelManager.instance.chips3DList));
        Assert.Equal(Cells(32, 0, 'B', 1, 'G', 17, 'Y'), Layout(LevelManager.instance.grayChipsList));
    }

    [Fact]
    public void MovingATopChip_PutsItOnTheTappedColumn()
    {
        // Level 3 is locked by default; unlocking it through prefs lets the test open its tile
        // directly.
        PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + 3, 1);
        Start("click Play", "tile 3", "tap 0 0");
        Assert.Equal(1, Logged("sound: select"));
        Do("tap 4 4");
        // Level 3 is 5×5×2, so 50 cells. The white top chip of (0,0) lands on layer 1 above the P
        // at (4,4), cell 25 + 24. Column (2,2) keeps Y under C, cell 25 + 12.
        Assert.Equal(Cells(50, 4 + 4 * 5, 'P', 12, 'Y', 25 + 12, 'C', 25 + 24, 'W'), Layout(LevelManager.instance.chips3DList));
        Assert.Equal(1, LevelManager.instance.move);
        Assert.Equal(1, Logged("sound: drop white"));
    }

    [Fact]
    public void Rotating_TurnsChipsAndTargetAQuarterEachWay()
    {
        Start("click Play", "tile 1", "click Clockwise");
        // A clockwise quarter on side 4 maps (x, y) to (y, 3 − x) on every layer. Blue moves (0,0)
        // → (0,3), cell 12; green moves (1,0) → (0,2), cell 8; yellow moves 16 → 28.
        Assert.Equal(Cells(32, 12, 'B', 8, 'G', 28, 'Y'), Layout(LevelManager.instance.chips3DList));
        Assert.Equal(Cells(32, 12, 'B', 8, 'G', 24, 'Y'), Layout(LevelManager.instance.grayChipsList));
        Assert.Equal(1, Logged("analytics: RotateBtn Clockwise=True, Level=1"));
        // Key B turns the other way, so one press restores the starting layout exactly.
        Do("key B");
        Assert.Equal(Cells(32, 0, 'B', 1, 'G', 16, 'Y'), Layout(LevelManager.instance.chips3DList));
    }

    [Fact]
    public void FinishingALevel_StoresProgressThenShowsGameOverAfterHalfASecond()
    {
        Start("click Play", "tile 1", "tap 0 0");
        // The stub camera treats screen points as world points. Pressing and releasing at (1, 0)
        // therefore drops the selected yellow onto the green at (1,0), which is level 1's finish.
        Engine.Frame(mouseDown: true, mouse: new Vector3(1f, 0f, 0f));
        Engine.Frame(mouseUp: true);
        // The win is already stored and logged in the winning frame, but the panel is still
        // closed; it opens only after the following frames.
        Assert.False(UI.gameOverPannel.activeSelf);
        Assert.Equal(1, Logged("sound: win"));
        Assert.Equal(1, Pref(LevelUIManager.unlockedLevStr + 2));
        Assert.Equal(1, Pref(LevelUIManager.playedLvStr + 1));
        Assert.Equal(100, Pref(GameManagerScript.highScoreStr));
        Assert.Equal(1, Logged("analytics: GameOver Level=1, IsFirstTime=True"));
        // Ten empty frames are enough to run past the delay before the game-over panel appears.
        for (int i = 0; i < 10; i++) Engine.Frame();
        Assert.True(UI.gameOverPannel.activeSelf);
        Do("click Levels");
        Assert.True(UI.selectionPannel.activeSelf);
        Assert.Contains("tiles: 1 2 3(locked)", player.Screen());
    }

    [Fact]
    public void UnlockingALockedLevel_SpendsItsNumberInPointsOnlyWhenThereAreEnough()
    {
        PlayerPrefs.SetInt(LevelUIManager.unlockepointsStr, 2);
        Start("click Play", "tile 3");
        // The player has 2 points and level 3 costs 3, so the first Unlock must do nothing but
        // close the popup.
        Assert.Contains("unlock popup: costs 3", player.Screen());
        Do("click Unlock");
        Assert.Equal(2, GameManagerScript.GetPoints());
        Assert.Equal(-1, Pref(LevelUIManager.unlockedLevStr + 3));
        Assert.DoesNotContain("unlock popup", player.Screen());
        // Worked numbers: 2 + 3 gives 5, and unlocking level 3 spends 3, leaving 2. After that the
        // tile opens the level instead of the popup.
        GameManagerScript.AddPoints(3);
        Do("tile 3", "click Unlock");
        Assert.Equal(2, GameManagerScript.GetPoints());
        Assert.Equal(1, Pref(LevelUIManager.unlockedLevStr + 3));
        Assert.Contains("tiles: 1 2(locked) 3 4(locked)", player.Screen());
        Do("tile 3");
        Assert.Equal(3, LevelManager.instance.currentLev);
    }

    [Fact]
    public void RewardedVideo_GivesTwoPointsAndASuccessPopup()
    {
        Start("click Play", "click Reward");
        Assert.Equal(2, GameManagerScript.GetPoints());
        Assert.Contains("points: 2" + newLine, player.Screen());
        Assert.Contains("popup: reward success", player.Screen());
        // The video must leave the game running at normal speed after the reward.
        Assert.Equal(1f, Time.timeScale);
        Do("click OK");
        Assert.DoesNotContain("popup: reward success", player.Screen());
    }

    [Fact]
    public void PointsShop_UnpaidAddsNothing_AndBackGoesWhereItWasOpenedFrom()
    {
        // UnityPurchasing.pays is false from GameTest, so the pack is logged as not paid, no
        // points are added and the shop stays open.
        Start("click Purchase", "click SevenPoints");
        Assert.Equal(1, Logged("store: " + Purchaser.sevenPointsConsumable + " not paid"));
        Assert.Equal(0, GameManagerScript.GetPoints());
        Assert.True(UI.pointsPannel.activeSelf);
        Do("click Back");
        Assert.True(UI.menuPannel.activeSelf);
        Assert.False(UI.pointsPannel.activeSelf);
        // Opened from the level list, the shop returns there on Escape, not to the menu.
        Do("click Play", "click UnLockPoint", "key Escape");
        Assert.True(UI.selectionPannel.activeSelf);
        Assert.False(UI.pointsPannel.activeSelf);
    }

    [Fact]
    public void RemovingAds_UnpaidChangesNothing_PaidStopsInterstitials()
    {
        Start("click RemoveAds");
        // With the store unpaying, the first RemoveAds purchase changes nothing and the
        // interstitial still shows.
        AdmobController.instance.ShowInterstial();
        Assert.Equal(1, Logged("interstitial shown"));
        UnityPurchasing.pays = true;
        Do("click RemoveAds");
        // After a paid RemoveAds the log count stays at 1, so no further interstitial is shown.
        AdmobController.instance.ShowInterstial();
        Assert.Equal(1, Logged("interstitial shown"));
    }

    [Fact]
    public void BackFromTheListOrShop_SometimesShowsAnInterstitial()
    {
        Start();
        // Twelve rounds give 24 Back clicks. With the fixed seed 7, the range asserts that some
        // Backs show an interstitial but not all 24.
        for (int i = 0; i < 12; i++) Do("click Play", "click Back", "click Purchase", "click Back");
        Assert.InRange(Logged("interstitial shown"), 1, 23);
    }

    [Fact]
    public void SoundOff_IsKeptShownAndSilencesTheGame()
    {
        // Sound starts on with empty prefs, so one click saves 0 and shows the off image.
        Start("click Sound");
        Assert.Equal(0, Pref(GameManagerScript.audioStr));
        Assert.Contains("sound image: sound off", player.Screen());
        int sounds = Logged("sound: ");
        // The log count taken before playing must not grow: selecting, dropping and winning add no
        // "sound: " line.
        Do("click Play", "tile 1", "tap 0 0", "tap 1 0");
        Assert.Equal(sounds, Logged("sound: "));
    }

    [Fact]
    public void Links_OpenTheirUrls()
    {
        // Purchase and Back open no url, so the order is: game, movie, Gift → TalbeRen link,
        // Credit → game link, shop TalbeRen → TalbeRen link, then Mail.
        Start("click MillionTheGame", "click MillionTheMovie", "click Gift", "click Credit", "click Purchase", "click TalbeRen", "click Back", "click Mail");
        // Substring(10) strips the ten characters of "open url: ".
        string[] urls = Engine.log.Where(l => l.StartsWith("open url: ")).Select(l => l.Substring(10)).ToArray();
        Assert.Equal(new[] { UIManagerScript.millionTheGameLink, UIManagerScript.millionTheMovieLink, UIManagerScript.TalbeRenLink,
            UIManagerScript.millionTheGameLink, UIManagerScript.TalbeRenLink }, urls.Take(5));
        Assert.StartsWith("mailto:", urls[5]);
    }

    [Fact]
    public void EscapeOnTheMenuAlone_Quits()
    {
        // Escape on the shop only closes it to the menu; only a second Escape, on the bare menu,
        // sets Engine.quit.
        Start("click Purchase", "key Escape");
        Assert.False(Engine.quit);
        Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelPages_MoveByButtonOrDragAndOpenTheirLevelOrTheUnlockPopup()
    {
        PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + 2, 1);
        // The Right button and a drag from x = 5 to x = −5 each advance one page, so index 2 is
        // the third page, locked level 3.
        Start("click Play", "click Right", "drag 5 20 -5 20");
        Assert.Equal(2, TouchScriptForLevelUI.instance.currentIndex);
        // The page tile lies at y = 20. Level 3 is locked with 0 points, so the tap opens the
        // unlock popup.
        Do("tap 0 20");
        Assert.Contains("unlock popup: costs 3", player.Screen());
        // Left returns to index 1, level 2, which was unlocked through prefs and so opens straight
        // away.
        Do("click Close", "click Left", "tap 0 20");
        Assert.True(UI.gamePlayPannel.activeSelf);
        Assert.Equal(2, LevelManager.instance.currentLev);
        Do("click Levels");
        // More than one button is named Right, so the last one is pressed directly through its
        // onClick.
        Player.Buttons().Last(b => b.name == "Right").onClick.Invoke();
        // The reopened list starts again from the first page, so one drag leaves index 1 despite
        // the earlier Right press.
        Do("click Back", "click Play", "drag 5 20 -5 20");
        Assert.Equal(1, TouchScriptForLevelUI.instance.currentIndex);
    }

    [Fact]
    public void BackOrEscapeFromTheList_ReturnsToTheMenu()
    {
        Start("click Play", "key Escape");
        Assert.True(UI.menuPannel.activeSelf);
        Assert.False(UI.selectionPannel.activeSelf);
        Do("click Play", "click Back");
        Assert.True(UI.menuPannel.activeSelf);
    }

    [Fact]
    public void Progress_IsThereWhenTheProgramStartsAgain()
    {
        // Prefs are backed by a temp file. Opening it again with a new Player behaves like
        // restarting the program with the saved progress.
        string file = Path.GetTempFileName();
        PlayerPrefs.Open(file);
        // The reward gives 2 points, and taps 0 0 then 1 0 solve level 1, which unlocks level 2
        // and stores sound off.
        Start("click Sound", "click Play", "click Reward", "tile 1", "tap 0 0", "tap 1 0");
        PlayerPrefs.Open(file);
        Start("click Play");
        File.Delete(file);
        Assert.Contains("tiles: 1 2 3(locked)", player.Screen());
        Assert.Equal(2, GameManagerScript.GetPoints());
        Assert.Equal(0, Pref(GameManagerScript.audioStr));
    }

    [Fact]
    public void NewEmptyBoard_PlacesAndDeletesChips()
    {
        // The edit board is side 4 with 2 layers, so tapping (2,2) puts the chosen blue at cell 2
        // + 2·4 = 10.
        Start("call LevelManager.SetLevEditMode 4 4 2", "call ToughScript.EditButton Blue", "tap 2 2");
        Assert.Equal(Cells(32, 10, 'B'), Layout(LevelManager.instance.chips3DList));
        Do("tap 2 2", "tap 1 1", "call ToughScript.EditButton Green", "call ToughScript.DeleteButtonInEditMode", "tap 2 2");
        // Blue ends at cell 5 (1,1) and the new green at cell 10 (2,2).
        Assert.Equal(Cells(32, 5, 'B', 10, 'G'), Layout(LevelManager.instance.chips3DList));
        // Selecting (1,1) and deleting removes only the blue.
        Do("tap 1 1", "call ToughScript.DeleteButtonInEditMode");
        Assert.Equal(Cells(32, 10, 'G'), Layout(LevelManager.instance.chips3DList));
    }

    [Fact]
    public void EditingAStart_LaysOutTheFinishAndMovesChipsThroughTheCreator()
    {
        Start("set LevelManager.isEditStartMode true", "call LevelManager.LoadLevelForStartEdit 2");
        // Start editing loads level 2's finish as the board, including the oranges at cells 16 and
        // 28.
        Assert.Equal(Cells(32, 0, 'B', 3, 'G', 12, 'B', 15, 'G', 16, 'O', 28, 'O'), Layout(LevelManager.instance.chips3DList));
        Do("tap 0 0", "tap 1 1");
        // The top orange of (0,0), cell 16, moves to the empty (1,1), cell 5.
        Assert.Equal(Cells(32, 0, 'B', 3, 'G', 5, 'O', 12, 'B', 15, 'G', 28, 'O'), Layout(LevelManager.instance.chips3DList));
        // The creator's chipList uses the same cell numbering as Layout and follows the move.
        Assert.Equal("Orange", LevelStartCreator.instance.chipList[5].tag);
        Assert.Null(LevelStartCreator.instance.chipList[16]);
    }

    [Fact]
    public void GeneratingAStart_ShufflesUpToItsHardnessEachTime()
    {
        Start("set LevelManager.isEditStartMode true", "call LevelManager.LoadLevelForStartEdit 2");
        string finish = Layout(LevelManager.instance.chips3DList);
        Do("call LevelStartCreator.LevelGenerator");
        int first = Logged("traget Index vec");
        Assert.NotEqual(finish, Layout(LevelManager.instance.chips3DList));
        // Shuffling rearranges the chips but keeps all six.
        Assert.Equal(6, LevelManager.instance.chips3DList.Count(c => c != null && c.tag != "FieldChip"));
        Do("call LevelManager.LoadLevelForStartEdit 2", "call LevelStartCreator.LevelGenerator");
        // Each generation logs the target line more than once, so each shuffle takes several
        // steps.
        Assert.True(first > 1 && Logged("traget Index vec") - first > 1);
        string pairOnTheMidLine = Cells(50, 10, 'B', 11, 'B');
        // A 5×5×2 level whose finish is only two blues at (0,2) and (1,2). The string has 1 for
        // each B and 0 elsewhere.
        LevelHandler.instance.levelSetList.Add(new LevelSet { id = 9, size3D = new Vector3(5f, 5f, 2f), finishedStr = string.Join(",", pairOnTheMidLine.Select(c => c == 'B' ? 1 : 0)) });
        Do("call LevelManager.LoadLevelForStartEdit 9", "call LevelStartCreator.LevelGenerator");
        // For this finish the generator leaves the layout exactly as it was.
        Assert.Equal(pairOnTheMidLine, Layout(LevelManager.instance.chips3DList));
    }

    [Fact]
    public void ALayoutString_IsShownAsTargetChips()
    {
        // Builds 32 comma-separated ints, all 0 except 6 at index 15. With side 4 and parent
        // FieldPos, this adds a W target at (3,3) beside level 1's target.
        Start("click Play", "tile 1", "call LevelManager.InstiateUIChipsByString " + Cells(32, 15, '6').Replace(".", "0").Aggregate("", (a, c) => a + (a.Length > 0 ? "," : "") + c) + " 4 FieldPos");
        Assert.Equal(Cells(32, 0, 'B', 1, 'G', 15, 'W', 17, 'Y'), Layout(LevelManager.instance.grayChipsList));
        Assert.Equal(2, LevelManager.instance.grayFieldTrans.childCount);
    }

    [Fact]
    public void StoreCalls_RestoreIsUnsupportedAndUnconfiguredProductsAreNotBought()
    {
        // With nothing configured for these calls, restore reports unsupported, both buys log FAIL
        // and no purchase is reported.
        Start("call Purchaser.RestorePurchases", "call Purchaser.BuyNonConsumable", "call Purchaser.BuySubscription");
        Assert.Equal(1, Logged("Not supported on this platform"));
        Assert.Equal(2, Logged("BuyProductID: FAIL"));
        Assert.Equal(0, Logged("store: "));
    }
}

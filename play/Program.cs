// The start: does the engine's part. It loads the scene, runs it on the stand-in's frame driver, takes a
// player's input as typed commands (one a line) and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using ButtonSystem;

public class Player
{
    /// <summary>
    /// Invariant culture makes typed numbers with a dot, as in "wait 0.5" or "tap 1.5 2", parse the
    /// same on any machine.
    /// </summary>
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Set by the first "call" or "set" command and never cleared. From then on Screen prints the
    /// level and its boards even while no gameplay or game over panel is active.
    /// </summary>
    bool designing;

    public static void Main()
    {
        PlayerPrefs.Open("PlayerPrefs.txt");
        var player = new Player();
        Console.Write(player.Screen());
        string line;
        // The loop ends when the game sets Engine.quit, when input runs out, or on a line reading
        // "quit" with any surrounding spaces.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                player.Do(line);
            }
            catch (Exception e)
            {
                // Methods invoked through reflection by "call" wrap the game's exception in an
                // outer one, so the inner message is printed when there is one. The loop then goes
                // on with the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // The screen is printed after every line, errors included, so each command's effect,
            // or its lack of effect, shows.
            Console.Write(player.Screen());
        }
    }

    /// <summary>Loads the scene and runs its first second.</summary>
    public Player()
    {
        Scene.Load();
        // Runs frames before the first Screen call, so the first printout shows the scene after a
        // second of play rather than straight after loading.
        Run(1f);
    }

    /// <summary>One command, then about a second of game time.</summary>
    public void Do(string line)
    {
        // A null separator splits on any whitespace, and the option drops empty pieces, so "tap
        // 3  4" gives three words. A blank line gives none and returns without running any time.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "click":
                // Matches by object name among enabled buttons. When several share a name, such as
                // "Levels" on the gameplay and game over panels, the last one found is taken. The
                // listeners are invoked directly, without any mouse frames.
                Click(Buttons().Last(b => b.name == w[1]));
                break;
            case "tile":
                // A tile is picked by the level number shown in its text. Its first enabled child
                // button is then clicked, which may be its level button or its lock button.
                LevelTileUI tile = Tiles().First(t => t.GetComponentInChildren<Text>().text == w[1]);
                Click(tile.GetComponentsInChildren<Button>().First(b => b.enabled));
                break;
            case "tap":
                // A tap is two frames: a press at the given world point, then a release.
                Engine.Frame(mouseDown: true, mouse: Point(w, 1));
                Engine.Frame(mouseUp: true);
                break;
            case "drag":
                Vector3 from = Point(w, 1), to = Point(w, 3);
                Engine.Frame(mouseDown: true, mouse: from);
                // Four move frames at a quarter, half, three quarters and the whole of the way.
                // Dragging from 0 0 to 4 0 passes x 1, 2, 3 and 4 before the release.
                for (int i = 1; i <= 4; i++) Engine.Frame(mouse: from + (to - from) * (i / 4f));
                Engine.Frame(mouseUp: true);
                break;
            case "key":
                // The word is parsed as a KeyCode member name and is case-sensitive, e.g. "key
                // Escape".
                Engine.Frame((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                break;
            case "wait":
                // This runs the given seconds, and the Run(1f) after the switch adds one more, so
                // "wait 2" advances about three seconds.
                Run(float.Parse(w[1], inv));
                break;
            case "call":
            case "set":
                designing = true;
                string[] name = w[1].Split('.');
                // Names have the form "Type.Member". The target is the first MonoBehaviour whose
                // class name equals the part before the dot.
                MonoBehaviour target = Engine.All<MonoBehaviour>().First(b => b.GetType().Name == name[0]);
                if (w[0] == "set")
                {
                    FieldInfo f = target.GetType().GetField(name[1]);
                    f.SetValue(target, Arg(w[2], f.FieldType));
                    break;
                }
                // Overloads are told apart only by argument count. The first public method with
                // that name and as many parameters as there are words after it is invoked, each
                // word converted by Arg.
                MethodInfo m = target.GetType().GetMethods().First(x => x.Name == name[1] && x.GetParameters().Length == w.Length - 2);
                m.Invoke(target, m.GetParameters().Select((p, i) => Arg(w[i + 2], p.ParameterType)).ToArray());
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
        // Every command, set and call included, is followed by a second of frames, so the game
        // reacts before the screen is printed.
        Run(1f);
    }

    void Run(float seconds)
    {
        // Frames advance by Engine.step until the total reaches the requested seconds, stopping
        // early once the game quits. With a step of 0.25, one second is four frames.
        for (float t = 0f; t < seconds && !Engine.quit; t += Engine.step) Engine.Frame();
    }

    static void Click(Button b)
    {
        Engine.Log("click " + b.name);
        // Logged before invoking, so the click appears in the engine's log ahead of whatever the
        // listeners log.
        b.onClick.Invoke();
    }

    static Vector3 Point(string[] w, int i)
    {
        return new Vector3(float.Parse(w[i], inv), float.Parse(w[i + 1], inv), 0f);
    }

    /// <summary>Text, number, bool or enum; a LevelDetails by its side, a Transform by its object's name.</summary>
    static object Arg(string text, Type type)
    {
        // A LevelDetails is chosen by its board side, so "5" picks the details whose fieldCol is
        // 5.
        if (type == typeof(LevelDetails)) return LevelManager.instance.levelDetails.First(d => d.fieldCol == int.Parse(text));
        if (type == typeof(Transform)) return Engine.All<Transform>().First(t => t.name == text);
        if (type.IsEnum) return Enum.Parse(type, text);
        // Anything else goes through Convert.ChangeType, so "3" becomes an int, "true" a bool and
        // "0.5" a float.
        return Convert.ChangeType(text, type, inv);
    }

    public static List<Button> Buttons()
    {
        return Engine.All<Button>().Where(b => b.enabled).ToList();
    }

    static List<LevelTileUI> Tiles()
    {
        return Engine.All<LevelTileUI>();
    }

    static string Digits(IEnumerable<Behaviour> digits)
    {
        // The array is read back to front, and disabled or sprite-less digits are skipped. Each
        // sprite is named by its digit, so sprites "2" and "1" followed by two disabled digits
        // print as "12".
        return string.Concat(digits.Reverse().Select(d => d is Image i ? (i.enabled ? i.sprite : null) : (d.enabled ? ((SpriteRenderer)d).sprite : null))
            .Where(s => s != null).Select(s => s.name));
    }

    /// <summary>What the screen shows: panels, points, sound, tiles, pages, popups, the level's target and board.</summary>
    public string Screen()
    {
        var s = new StringBuilder();
        UIManagerScript ui = UIManagerScript.instance;
        GameObject[] panels = { ui.menuPannel, ui.selectionPannel, ui.pointsPannel, ui.gamePlayPannel, ui.gameOverPannel };
        s.AppendLine("== panels: " + string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name)));
        // Buttons whose parent is a level tile are left out here because tiles get their own line.
        s.AppendLine("buttons: " + string.Join(" ", Buttons().Where(b => b.transform.parent.GetComponent<LevelTileUI>() == null).Select(b => b.name)));
        if (ui.menuPannel.activeSelf) s.AppendLine("sound image: " + ui.menuPannel.GetComponent<MenuPannelScript>().soundImg.sprite?.name);
        if (ui.selectionPannel.activeSelf)
        {
            s.AppendLine("points: " + Digits(ui.selectionPannel.transform.GetChild(0).GetComponent<ShowNumbers>().imageArr));
            // A tile with more than one button found under it is marked locked.
            s.AppendLine("tiles: " + string.Join(" ", Tiles().Select(t => t.GetComponentInChildren<Text>().text + (t.GetComponentsInChildren<Button>().Length > 1 ? "(locked)" : ""))));
            var pages = new List<string>();
            List<GameObject> pageList = LevelUIManager.instance.uiGOList;
            for (int i = 0; i < pageList.Count; i++)
            {
                // Empty page slots are skipped, but indices still count them when compared with
                // currentIndex.
                if (pageList[i] == null) continue;
                ShowNumbersViaSpriteRen number = pageList[i].GetComponent<ShowNumbersViaSpriteRen>();
                string page = Digits(number.spriteRenArr) + (number.lockSpRen.gameObject.activeSelf ? "(locked)" : "");
                // Only the current page is bracketed, and only it gets a preview line.
                if (i != TouchScriptForLevelUI.instance.currentIndex)
                {
                    pages.Add(page);
                    continue;
                }
                pages.Add("[" + page + "]");
                IPoolObj[] chips = pageList[i].GetComponent<IntistiateLev>().childGOList.Where(c => c != null).ToArray();
                // Layer 9 holds the gray target chips and layer 8 the normal start chips. Each
                // chip is shown by the first letter of its tag, which is its colour name.
                s.AppendLine("current page preview: target " + string.Concat(chips.Where(c => c.gameObject.layer == 9).Select(c => c.gameObject.tag[0]))
                    + ", start " + string.Concat(chips.Where(c => c.gameObject.layer == 8).Select(c => c.gameObject.tag[0])));
            }
            Vector3 at = LevelUIManager.instance.startUITrans.position;
            // The hint gives the pages' start point, where the current page can be tapped with the
            // "tap" command.
            s.AppendLine("pages: " + string.Join(" ", pages) + "   (tap the current page at " + at.x + " " + at.y + ")");
        }
        foreach (PopUpForUnlockPoints popUp in Engine.All<PopUpForUnlockPoints>()) s.AppendLine("unlock popup: costs " + Digits(popUp.showNumbers.imageArr));
        foreach (SimplePopUp popUp in Engine.All<SimplePopUp>().Where(p => !(p is PopUpForUnlockPoints))) s.AppendLine("popup: " + popUp.name);
        LevelManager lm = LevelManager.instance;
        // The level is printed only once one has been chosen, and then only during play, after
        // game over, or once design commands have been used.
        if (lm.currentLevelDetails != null && (designing || ui.gamePlayPannel.activeSelf || ui.gameOverPannel.activeSelf))
        {
            s.AppendLine("level " + lm.currentLev + ", moves " + lm.move);
            Layers(s, "target", lm.grayChipsList, lm.grayFieldTrans);
            Layers(s, "board", lm.chips3DList, lm.fieldPos);
        }
        return s.ToString();
    }

    static void Layers(StringBuilder s, string title, List<GameObject> chips, Transform field)
    {
        LevelManager lm = LevelManager.instance;
        LevelDetails det = lm.currentLevelDetails;
        int side = det.fieldCol;
        Vector3 origin = field.position + det.startPoint;
        // The heading gives the world point of cell 0,0, so a cell's position for tap or drag is
        // the origin plus its x and y.
        s.AppendLine(title + " (cell x,y at world X Y: X=" + origin.x + "+x, Y=" + origin.y + "+y)");
        // Layers start at 1 because the index below then skips the first side*side slots, the base
        // layer. With side 4, layer 1 begins at index 16.
        for (int z = 1; z <= lm.current3DSize.z; z++)
        {
            s.AppendLine(" layer " + z);
            // Rows are printed from the top y downward, so y grows upward as in world coordinates.
            for (int y = side - 1; y >= 0; y--)
            {
                s.Append("  y" + y + " ");
                for (int x = 0; x < side; x++)
                {
                    // For example, side 4 with x 2, y 3 and z 1 gives 2 + 12 + 16 = 30.
                    int i = x + y * side + z * side * side;
                    GameObject chip = i < chips.Count ? chips[i] : null;
                    // Empty cells and indices past the list's end print as a dot.
                    s.Append(' ').Append(chip == null ? '.' : chip.tag[0]);
                }
                s.AppendLine();
            }
        }
    }
}

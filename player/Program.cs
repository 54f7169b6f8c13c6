// The player: starts the game at its first scene and reads commands, one a line, until quit or
// the end of input. `dotnet run --project player -- [--data DIR] [--test]`
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = null;
        for (int i = 0; i < args.Length; i++)
        {
            // A trailing --data with no value after it is ignored, and ++i skips the value so it
            // is not read as a flag; --test is set here, before Start, so it is already on when
            // the splash scene is laid out.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--test") Scenes.DeveloperObjects = true;
        }
        Engine.Out = Console.Out;
        Start(data);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # let a command file carry comments; they are
            // neither echoed nor run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            // Each command is echoed before it runs, so its output follows it in the transcript.
            Console.WriteLine("> " + line);
            Command(line);
            // The game can end the session itself by requesting a quit during any command.
            if (Application.quitRequested) break;
        }
        return 0;
    }

    /// <summary>A fresh engine with the scenes' layouts, at the first scene.</summary>
    public static void Start(string dataPath)
    {
        Engine.Reset(dataPath);
        // Layouts are registered before the first load, so the splash scene finds its layout by
        // name.
        Scenes.Register();
        SceneManager.LoadScene(Constants.SPLASH);
        Engine.Run(0.5f);
    }

    /// <summary>Runs one typed command.</summary>
    public static void Command(string line)
    {
        // Splits into at most two parts, the command word and the rest: "drag Ball Basket" gives
        // "drag" and "Ball Basket".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "tap": Tap(arg); break;
            case "drag": Drag(arg); break;
            case "hold": Hold(arg); break;
            case "pinch": Pinch(arg); break;
            case "key": Input.PressKey(Input.Key(arg)); Engine.Step(); break;
            // Parsed with the invariant culture, so "0.5" reads the same under any locale.
            case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            // Resolved against the current directory now, so later directory changes do not alter
            // which file is used.
            case "mic": Microphone.InputFile = Path.GetFullPath(arg); break;
            case "scene": SceneManager.LoadScene(arg); Engine.Run(0.1f); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("Commands: click NAME, tap NAME, drag NAME TARGET, hold NAME SECONDS, pinch NAME FACTOR, key KEY, wait SECONDS, mic FILE.wav, scene NAME, show, quit"); break;
        }
    }

    /// <summary>The active object of that name, or at that path (Parent/Child); NAME#K is the k-th active object of that name.</summary>
    public static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#');
        // The suffix is used only when # is not the first character and what follows parses as an
        // integer; K counts from 1, so "Coin#2" is the second match, and a K of zero or beyond the
        // count gives null.
        GameObject go = hash > 0 && int.TryParse(path.Substring(hash + 1), out int k)
            ? UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == path.Substring(0, hash)).ElementAtOrDefault(k - 1)
            : GameObject.Find(path);
        if (go == null) Console.WriteLine("No active object named " + path);
        return go;
    }

    static void Click(string name)
    {
        GameObject go = Find(name);
        Button button = go?.GetComponent<Button>();
        if (go != null && button == null) Console.WriteLine(name + " is not a button");
        if (button == null) return;
        // A button that is not interactable is still clicked, after the warning.
        if (!button.interactable) Console.WriteLine(name + " is not interactable");
        EventSystem.current.Click(go);
        Engine.Run(0.1f);
    }

    static void Tap(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // Press and lift each get a step of their own, so scripts see the touch begin and end on
        // separate frames.
        Input.SetTouch(0, Layout.ScreenPoint(go));
        Engine.Step();
        Input.Lift(0);
        Engine.Step();
        Engine.Run(0.1f);
    }

    static void Drag(string arg)
    {
        string[] names = arg.Split(' ');
        GameObject from = Find(names[0]), to = names.Length > 1 ? Find(names[1]) : null;
        if (from == null || to == null) return;
        Vector2 start = Layout.ScreenPoint(from), end = Layout.ScreenPoint(to);
        const int steps = 20;
        // Runs from i = 0 to 20 inclusive, so both ends are touched: from (0,0) to (200,0) the
        // finger moves 10 pixels a step over 21 positions.
        for (int i = 0; i <= steps; i++)
        {
            Input.SetTouch(0, Vector2.Lerp(start, end, (float)i / steps));
            Engine.Step();
        }
        Input.Lift(0);
        Engine.Step();
        Engine.Run(0.1f);
    }

    // "NAME NUMBER": the active object NAME, and the number after it.
    static GameObject Find(string arg, out float number)
    {
        int space = arg.LastIndexOf(' ');
        // The number comes after the last space, so names with spaces still work: "Big Ball 2.5"
        // gives "Big Ball" and 2.5; with no space the number is 0 and no object is looked up.
        number = space < 0 ? 0 : float.Parse(arg.Substring(space + 1), System.Globalization.CultureInfo.InvariantCulture);
        return space < 0 ? null : Find(arg.Substring(0, space));
    }

    static void Hold(string arg)
    {
        GameObject go = Find(arg, out float seconds);
        if (go == null) return;
        Input.SetTouch(0, Layout.ScreenPoint(go));
        // The touch stays down for the whole run, so a hold of 0 lifts on the next step.
        Engine.Run(seconds);
        Input.Lift(0);
        Engine.Step();
        Engine.Run(0.1f);
    }

    // Two fingers 200 pixels apart around NAME move to that distance times FACTOR, then lift.
    static void Pinch(string arg)
    {
        GameObject go = Find(arg, out float factor);
        if (go == null) return;
        Vector2 centre = Layout.ScreenPoint(go);
        const int steps = 20;
        for (int i = 0; i <= steps; i++)
        {
            // Each finger sits half the distance from the centre: with factor 2, the offset grows
            // from 100 to 200 pixels, ending 400 apart.
            var apart = new Vector2(100 * Mathf.Lerp(1, factor, (float)i / steps), 0);
            Input.SetTouch(0, centre - apart);
            Input.SetTouch(1, centre + apart);
            Engine.Step();
        }
        Input.Lift(0);
        Input.Lift(1);
        Engine.Step();
        Engine.Run(0.1f);
    }

    static readonly string[] Needs =
    {
        Constants.LIVINGROOM_ENERGY, Constants.KITCHENROOM_ENERGY, Constants.BATHROOM_ENERGY, Constants.BEDROOM_ENERGY,
        Constants.GYMROOM_ENERGY, Constants.PLAYGROUNDROOM_ENERGY, Constants.STAGEROOM_ENERGY,
    };

    // A panel scaled to nothing is not seen.
    static bool Shown(GameObject go) => go.transform.lossyScale.x != 0 && go.transform.lossyScale.y != 0;

    /// <summary>The active scene, buttons and texts, the animations playing, and the coins, XP and needs.</summary>
    public static string Show()
    {
        var s = new System.Text.StringBuilder();
        s.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
        // Only buttons that can be pressed and are not scaled to nothing are listed.
        s.AppendLine("Buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable && Shown(b.gameObject)).Select(b => b.name)));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Shown(t.gameObject)))
            s.AppendLine("Text " + text.transform.parent?.name + "/" + text.name + ": " + text.text);
        // An animator is listed only while its state differs from its resting state.
        s.AppendLine("Animations: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.State != a.restingState).Select(a => a.name + " " + a.State)));
        s.AppendLine("Coins: " + PlayerPrefs.GetInt(Constants.COINS) + "  XP: " + PlayerPrefs.GetInt(Constants.XP_LEVEL));
        // Math.Round rounds halves to the even number, so 2.5 shows as 2.
        s.AppendLine("Needs: " + string.Join(", ", Needs.Select(n => n + " " + Math.Round(PlayerPrefs.GetFloat(n))) ));
        return s.ToString();
    }
}

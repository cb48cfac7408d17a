/*
 * Drives the game from typed commands. Start resets the engine, installs a new GameServer,
 * registers the scenes built in code and loads StartScene, then runs frames until the menu is up.
 * Do passes one line to Run, which dispatches on its first word to the click, type, pick, key,
 * wait, gui, load, pref, net and show handlers, and usually finishes with Settle seconds of
 * frames. Everything written to standard output or standard error while that happens goes through
 * Tee writers into a per-command log, which Do returns. Find resolves slash paths over
 * Engine.Roots, and Active and Component narrow the result to an active object that holds the
 * wanted UI component.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Sfs2X.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: starts the game as the login scene would, and runs the console commands through
/// the engine stand-in's loop.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds of frames run after each command, so answers and scene loads arrive.
    /// </summary>
    public const float Settle = 0.3f;

    /// <summary>
    /// Must run before any call to Do. It resets all engine state, so calling it again starts a
    /// fresh game with a new server and with the given name, which Login later stores.
    /// </summary>
    public static void Start(string firstName)
    {
        Engine.Reset();
        // The instance is replaced on every start, so nothing set on an earlier GameServer carries
        // into the new run.
        GameServer.Instance = new GameServer();
        // Set before any scene runs, because Login.Start reads Scenes.FirstName once StartScene
        // has been built.
        Scenes.FirstName = firstName;
        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        // StartScene is built at the end of the first frame, the menu one frame after; the
        // menu is up once MenuScript.Start has published Instance.
        for (int i = 0; i < 300 && (MenuScript.Instance == null || Engine.ActiveScene != "MenuScene"); i++)
        {
            Engine.Frame();
        }
        // The loop gives up after 300 frames if the menu never appears. In either case a further
        // second of frames then runs, so the menu's first answers arrive before the first command.
        Engine.Run(1f);
    }

    /// <summary>
    /// Runs one command line as typed; returns what it and its frames printed.
    /// </summary>
    public static string Do(string line)
    {
        // Both writers are kept so that finally can put them back even when the command throws.
        TextWriter console = Console.Out, errors = Console.Error;
        StringWriter log = new StringWriter();
        // Tee sends every character to the real console and to log, so output is still seen live
        // and Do can also return it.
        Console.SetOut(new Tee(console, log));
        // Script errors the loop reports go to standard error; the log keeps them too.
        Console.SetError(new Tee(errors, log));
        try
        {
            // Trimming keeps trailing spaces out of rest, so "type path abc " stores "abc". Spaces
            // inside rest are kept.
            Run(line.Trim());
        }
        catch (Exception e)
        {
            // GetBaseException follows the chain of inner exceptions, so the innermost cause is
            // printed. The message goes into the log like any other output.
            Console.WriteLine("error: " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
        }
        finally
        {
            // Flushing before the swap makes anything still buffered reach both the console and
            // log while the Tee writers are still installed.
            Console.Out.Flush();
            Console.Error.Flush();
            Console.SetOut(console);
            Console.SetError(errors);
        }
        // Holds only what was written while this command ran, including what the Settle frames
        // printed inside Run.
        return log.ToString();
    }

    /// <summary>
    /// PATH is names split by '/': the first is the first active object of that name, depth
    /// first over the roots; each later one is a child's name (an active one first) or index.
    /// </summary>
    public static GameObject Find(string path)
    {
        // A null or empty path finds nothing. Active then picks the message that fits the case.
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        // For example, "canvas/MainMenu/2" takes the first active canvas, then its child MainMenu,
        // then MainMenu's third child.
        string[] parts = path.Split('/');
        GameObject go = null;
        // Roots are searched in order and the first root that holds an active match wins. Null
        // roots are skipped.
        foreach (GameObject root in Engine.Roots.ToArray())
        {
            go = root == null ? null : FindActive(root.transform, parts[0]);
            if (go != null)
            {
                break;
            }
        }
        // The later parts do not have to name active objects. The loop stops as soon as one step
        // finds nothing.
        for (int i = 1; go != null && i < parts.Length; i++)
        {
            go = Child(go.transform, parts[i]);
        }
        return go;
    }

    /// <summary>
    /// The search is depth first, and an inactive object hides its whole subtree. A name that sits
    /// under a hidden panel is therefore never found as the first part.
    /// </summary>
    static GameObject FindActive(Transform t, string name)
    {
        if (!t.gameObject.activeSelf)
        {
            return null;
        }
        if (t.name == name)
        {
            return t.gameObject;
        }
        foreach (Transform child in t)
        {
            GameObject go = FindActive(child, name);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    static GameObject Child(Transform t, string part)
    {
        int index;
        // A numeric part is always read as an index, so a child actually named "0" can only be
        // reached by its position. An index out of range gives null.
        if (int.TryParse(part, out index))
        {
            return index >= 0 && index < t.childCount ? t.GetChild(index).gameObject : null;
        }
        // Among children with the same name, the first active one wins; otherwise the first
        // inactive one is returned. Active later refuses that inactive result.
        GameObject first = null;
        foreach (Transform child in t)
        {
            if (child.name == part)
            {
                if (child.gameObject.activeSelf)
                {
                    return child.gameObject;
                }
                first = first ?? child.gameObject;
            }
        }
        return first;
    }

    static void Run(string line)
    {
        // The line is split into at most three pieces: the command, the first argument, and the
        // remainder left untouched. For example, "type path two words" keeps "two words" in rest.
        string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        string arg = w.Length > 1 ? w[1] : null;
        string rest = w.Length > 2 ? w[2] : null;
        // Commands that change the game fall through to the Settle run at the end. The wait, show,
        // quit and unknown-command cases, and every usage message, return without that run.
        switch (w[0])
        {
            case "click":
                Click(arg);
                break;
            case "type":
                // The text is set directly. With no text given, the field is cleared.
                InputField field = Component<InputField>(arg, "an input field");
                if (field != null)
                {
                    field.text = rest ?? string.Empty;
                }
                break;
            case "pick":
                Pick(arg, rest);
                break;
            case "key":
                KeyCode key;
                // Key names match KeyCode members without regard to case, so "escape" parses to
                // KeyCode.Escape.
                if (arg == null || !Enum.TryParse(arg, true, out key))
                {
                    Console.WriteLine("unknown key: " + arg);
                    return;
                }
                Engine.PressKey(key);
                break;
            case "wait":
                float seconds;
                // Invariant culture makes "0.5" parse the same on any machine. A missing argument
                // fails the parse and prints the usage.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait SECONDS");
                    return;
                }
                // Runs exactly the requested time, with no Settle added afterwards.
                Engine.Run(seconds);
                return;
            case "gui":
                if (arg == "type")
                {
                    // With no text after "gui type", an empty string is sent.
                    Engine.GuiType(rest ?? string.Empty);
                }
                else if (arg == "click" && rest != null)
                {
                    Engine.GuiClick(rest);
                }
                else
                {
                    Console.WriteLine("gui type TEXT | gui click LABEL");
                    return;
                }
                break;
            case "load":
                if (arg == null)
                {
                    Console.WriteLine("load SCENE");
                    return;
                }
                // The load takes effect on a later frame, and the Settle run that follows provides
                // those frames.
                SceneManager.LoadScene(arg);
                break;
            case "pref":
                // Pref prints its own usage message, but Settle frames still follow it.
                Pref(arg, rest);
                break;
            case "net":
                if (arg != "on" && arg != "off")
                {
                    Console.WriteLine("net on|off");
                    return;
                }
                // Only the reachability value changes. Scripts that read it see the new state from
                // the next frames on.
                Application.internetReachability = arg == "on"
                    ? NetworkReachability.ReachableViaLocalAreaNetwork
                    : NetworkReachability.NotReachable;
                Console.WriteLine("internet " + arg);
                break;
            case "show":
                Show(arg);
                // show only reads, so no frames run and the listing matches the state the last
                // command left.
                return;
            case "quit":
                // quit is accepted but runs no frames and prints nothing.
                return;
            default:
                Console.WriteLine("unknown command: " + w[0]
                    + " (click, type, pick, key, wait, gui, load, pref, net, show, quit)");
                return;
        }
        Engine.Run(Settle);
    }

    /// <summary>
    /// The active object at path, or null after saying why.
    /// </summary>
    static GameObject Active(string path)
    {
        // Find runs even for a null path and returns null in that case. The order of the checks
        // below then chooses the message.
        GameObject go = Find(path);
        if (path == null)
        {
            Console.WriteLine("PATH missing");
        }
        else if (go == null)
        {
            Console.WriteLine("no active object at " + path);
        }
        else if (!go.activeInHierarchy)
        {
            // Find can return an inactive child, because Child falls back to one. An active object
            // under an inactive parent is not activeInHierarchy either. Both cases are refused.
            Console.WriteLine(path + " is not active");
            go = null;
        }
        return go;
    }

    static T Component<T>(string path, string what) where T : Component
    {
        GameObject go = Active(path);
        if (go == null)
        {
            return null;
        }
        T c = go.GetComponent<T>();
        if (c == null)
        {
            Console.WriteLine(path + " is not " + what);
        }
        return c;
    }

    static void Click(string path)
    {
        Button button = Component<Button>(path, "a button");
        if (button == null)
        {
            return;
        }
        // A button that is not interactable is refused, as the UI would ignore the click. Invoking
        // onClick directly runs every listener in the order it was added.
        if (!button.interactable)
        {
            Console.WriteLine(path + " is not interactable");
            return;
        }
        button.onClick.Invoke();
    }

    static void Pick(string path, string value)
    {
        Dropdown dropdown = Component<Dropdown>(path, "a dropdown");
        int n;
        if (dropdown == null)
        {
            return;
        }
        // int.TryParse of null fails, so a missing N prints the valid range. A fresh date dropdown
        // has one option and gives "N from 0 to 0".
        if (!int.TryParse(value, out n) || n < 0 || n >= dropdown.options.Count)
        {
            Console.WriteLine("pick " + path + " N: N from 0 to " + (dropdown.options.Count - 1));
            return;
        }
        dropdown.value = n;
    }

    static void Pref(string key, string value)
    {
        int n;
        if (key == null)
        {
            Console.WriteLine("pref KEY [VALUE]");
        }
        else if (value == null)
        {
            // Without a value, tells what is stored.
            Console.WriteLine("pref " + key + " = " + PlayerPrefs.GetInt(key) + " \"" + PlayerPrefs.GetString(key) + "\"");
        }
        else if (int.TryParse(value, out n))
        {
            // A value that parses as an integer is stored with SetInt, anything else with
            // SetString. So "pref sound 1" stores the int 1, while "pref name 1a" stores a string.
            PlayerPrefs.SetInt(key, n);
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    static void Show(string path)
    {
        if (path == null)
        {
            // With no path, the active scene and every root tree are printed, skipping null roots.
            // With a path, only that subtree is printed.
            Console.WriteLine("scene " + Engine.ActiveScene);
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                if (root != null)
                {
                    Print(root.transform, 0);
                }
            }
        }
        else
        {
            GameObject go = Active(path);
            if (go != null)
            {
                Print(go.transform, 0);
            }
        }
        // The Pay scene holds only a single Pay component, so the labels recorded in
        // Engine.GuiDrawn are listed as well.
        if (Engine.ActiveScene == "Pay")
        {
            foreach (string drawn in Engine.GuiDrawn)
            {
                Console.WriteLine("gui " + drawn);
            }
        }
    }

    static void Print(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // An inactive object is skipped together with its whole subtree, so hidden panels and
        // popups stay out of the listing.
        if (!go.activeSelf)
        {
            return;
        }
        // Each level of depth adds two spaces of indent, and each object gets one line. For
        // example, a Text at depth 1 prints as `  user_name "Player"`.
        StringBuilder s = new StringBuilder(new string(' ', 2 * depth) + go.name);
        Text text = go.GetComponent<Text>();
        InputField field = go.GetComponent<InputField>();
        Dropdown dropdown = go.GetComponent<Dropdown>();
        Button button = go.GetComponent<Button>();
        Image image = go.GetComponent<Image>();
        GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
        if (text != null)
        {
            s.Append(" \"" + text.text + "\"");
        }
        if (field != null)
        {
            s.Append(" field \"" + field.text + "\"");
        }
        if (dropdown != null)
        {
            s.Append(" dropdown " + dropdown.value + " of " + dropdown.options.Count);
        }
        if (button != null)
        {
            s.Append(button.interactable ? " [button]" : " [button off]");
        }
        // "Untagged" is the default, so only tags that have been set are printed.
        if (go.tag != "Untagged")
        {
            s.Append(" tag " + go.tag);
        }
        // A disabled Image is left out, so a board cell's red mark appears only once it has been
        // enabled.
        if (image != null && image.enabled)
        {
            s.Append(" " + image.color);
        }
        if (grid != null)
        {
            // Invariant culture with at most one decimal place: a cell size of 100 by 50 prints as
            // "cells 100x50".
            s.Append(string.Format(CultureInfo.InvariantCulture, " cells {0:0.#}x{1:0.#}", grid.cellSize.x, grid.cellSize.y));
        }
        Console.WriteLine(s.ToString());
        foreach (Transform child in t)
        {
            Print(child, depth + 1);
        }
    }

    /// <summary>
    /// Writes to the console and to the command's log at once.
    /// </summary>
    class Tee : TextWriter
    {
        /// <summary>
        /// a is the real console writer and b is the command's log. The Encoding property reports
        /// a's encoding.
        /// </summary>
        readonly TextWriter a, b;

        public Tee(TextWriter a, TextWriter b)
        {
            this.a = a;
            this.b = b;
        }

        public override Encoding Encoding
        {
            get { return a.Encoding; }
        }

        /// <summary>
        /// Each write goes to a first, then to b. The three overrides cover the char, string and
        /// buffer paths through which TextWriter routes WriteLine and formatted writes.
        /// </summary>
        public override void Write(char value)
        {
            a.Write(value);
            b.Write(value);
        }

        public override void Write(string value)
        {
            a.Write(value);
            b.Write(value);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            a.Write(buffer, index, count);
            b.Write(buffer, index, count);
        }

        public override void Flush()
        {
            a.Flush();
            b.Flush();
        }
    }
}

// The touch screen's stand-in: one typed command a line, run against the loaded scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns one typed line into a verb and its arguments, then maps it onto SendMessage calls,
/// simulated input, player prefs or engine calls. The object reached by the last press is kept so
/// that later drag and release commands go to it.
/// </summary>
public class Commands
{
    /// <summary>
    /// Set by press and cleared by release. It is null when the last press reached nothing, and
    /// then drag only moves the mouse and release sends nothing.
    /// </summary>
    static GameObject pressed;
    /// <summary>
    /// Guards HookKeyboard, because each += adds another handler and a second hook would log every
    /// shortcut twice.
    /// </summary>
    static bool hooked;
    /// <summary>
    /// Numbers are parsed in the invariant culture, so "0.5" means the same on any system locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// The mixer parameter names that show reads from each deck's mixer; a name the mixer does not
    /// report is skipped.
    /// </summary>
    static readonly string[] MixerParams = { "Pitch", "Flange", "Echo", "Distor", "Low", "Mid", "High" };
    // The settings the watch companion writes; the only ones a user can set from outside the app.
    static readonly string[] WatchKeys = { "playL", "nextL", "prevL", "playR", "nextR", "prevR", "synh", "crossPlus", "crossMinus" };

    // The host's own lines (show, errors); Debug.Log writes to the console too.
    static void Output(string line) => Console.WriteLine(line);

    // Logs the keyboard shortcuts' static events once per process, so a user sees them fire.
    public static void HookKeyboard()
    {
        if (hooked)
            return;
        hooked = true;
        KeyboardManager.SettingsPressed += () => Debug.Log("Keyboard: Settings");
        KeyboardManager.OpenPressed += () => Debug.Log("Keyboard: Open");
        KeyboardManager.SavePressed += () => Debug.Log("Keyboard: Save");
        KeyboardManager.CopyPressed += () => Debug.Log("Keyboard: Copy");
        KeyboardManager.PastePressed += () => Debug.Log("Keyboard: Paste");
        KeyboardManager.CutPressed += () => Debug.Log("Keyboard: Cut");
        KeyboardManager.ZoomInPressed += () => Debug.Log("Keyboard: ZoomIn");
        KeyboardManager.ZoomOutPressed += () => Debug.Log("Keyboard: ZoomOut");
        KeyboardManager.ExitPressed += () => Debug.Log("Keyboard: Exit");
        KeyboardManager.SpacePressed += () => Debug.Log("Keyboard: Space");
    }

    // Runs one command line and at least one frame after it; false when the program should end.
    public static bool Run(string line)
    {
        // Called on every line so the keyboard log is in place whichever command comes first;
        // after the first call it returns at once.
        HookKeyboard();
        line = line.Trim();
        // Blank lines and lines starting with # return before Engine.Step, so they use no frame.
        if (line.Length == 0 || line.StartsWith("#"))
            return true;
        // The verb is everything before the first space, rest keeps inner spaces (click and show
        // use it whole as a path), and args splits on spaces with empties dropped: "slide  0.3
        // CrossFade" gives verb slide, rest "0.3 CrossFade", args ["0.3", "CrossFade"].
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (verb)
            {
                case "quit":
                    return false;
                case "click":
                    // A click is press down, press up, then OnClick with no argument, in that
                    // order, all to the one object that Touch reached.
                    Send(rest, "OnPress", true, "OnPress", false, "OnClick", null);
                    break;
                case "dclick":
                    Send(rest, "OnDoubleClick", null);
                    break;
                case "press":
                    Press(args);
                    break;
                case "drag":
                    // Both offsets are relative: with the mouse at 100,100, "drag 10 -5" moves it
                    // to 110,95 and sends OnDrag(10,-5). A missing argument throws
                    // IndexOutOfRangeException, which is reported as a bad command.
                    Input.SetMousePosition(Input.mousePosition + new Vector3(F(args[0]), F(args[1]), 0));
                    if (pressed != null)
                        pressed.SendMessage("OnDrag", new Vector2(F(args[0]), F(args[1])));
                    break;
                case "release":
                    if (pressed != null)
                    {
                        pressed.SendMessage("OnPress", false);
                        pressed.SendMessage("OnDragFinished");
                    }
                    // Cleared even when nothing was pressed, so a second release does nothing.
                    pressed = null;
                    break;
                case "slide":
                    Slide(args);
                    break;
                case "key":
                    Key(rest);
                    break;
                case "wait":
                    // The number is passed to Engine.Run, and the Step after the switch still adds
                    // one more frame.
                    Engine.Run(F(rest));
                    break;
                case "pref":
                    // Only names in WatchKeys are written; the value must be an integer, otherwise
                    // int.Parse throws and the line is reported as a bad command.
                    if (WatchKeys.Contains(args[0]))
                        PlayerPrefs.SetInt(args[0], int.Parse(args[1], Inv));
                    else
                        Output("refused: " + args[0] + " is not a watch setting");
                    break;
                case "show":
                    Show(rest);
                    break;
                case "focus":
                    // Any argument but "0", including none, sends focus true: "focus" gives true,
                    // "focus 0" gives false.
                    Engine.Broadcast("OnApplicationFocus", rest != "0");
                    break;
                case "cross":
                    AMEvents.Ad.SimulateCrossClick();
                    break;
                case "banner":
                    AMEvents.Ad.Banner.SimulateClick();
                    break;
                default:
                    Output("unknown command: " + line);
                    // Returns before Engine.Step, so an unknown verb, unlike every known one
                    // except quit, runs no frame.
                    return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Parse and argument errors print the line with the message; any other exception goes
            // to Debug.LogException. In both cases the frame below still runs.
            Output("bad command: " + line + " (" + e.Message + ")");
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        // Every handled verb, even a failed one, advances one frame. The result turns false when
        // the engine has a quit request, which ends the program just as quit does.
        Engine.Step();
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Accepts decimals and exponents in the invariant culture: "1e2" gives 100, and "1,5" throws
    /// FormatException.
    /// </summary>
    static float F(string s) => float.Parse(s, NumberStyles.Float, Inv);

    // A GameObject.Find path (name or a/b/c), else an object with exactly that name (file paths
    // are names in the file dialogs), else a path whose parts may be #N for the Nth child; the
    // last two also find inactive objects (which a touch then does not reach).
    public static GameObject Resolve(string path)
    {
        // An exact Find hit wins before any search of the full tree.
        GameObject go = GameObject.Find(path);
        if (go != null)
            return go;
        // Collect walks transform children, which include inactive ones, from every root in
        // parent-before-child order.
        var all = new List<Transform>();
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
            Collect(root.transform, all);
        // When several objects share the name, the first one in that walk order is returned.
        go = all.Select(t => t.gameObject).FirstOrDefault(g => g.name == path);
        if (go != null)
            return go;
        // Each object named like the first part is tried as a start. "#N" takes child N by index,
        // and an index out of range ends that start with null; other parts use Transform.Find. For
        // example, "LeftEffects/#1" gives the second knob of the left effects panel, LeftFlange.
        string[] parts = path.Split('/');
        foreach (Transform start in all.Where(t => t.name == parts[0]))
        {
            Transform t = start;
            for (int i = 1; i < parts.Length && t != null; i++)
            {
                if (parts[i].StartsWith("#") && int.TryParse(parts[i].Substring(1), out int n))
                    t = n >= 0 && n < t.childCount ? t.GetChild(n) : null;
                else
                    t = t.Find(parts[i]);
            }
            if (t != null)
                return t.gameObject;
        }
        // Null when no lookup matched; callers report "not found".
        return null;
    }

    /// <summary>
    /// Pre-order: each transform is added before its children, so parents come earlier in the list.
    /// </summary>
    static void Collect(Transform t, List<Transform> all)
    {
        all.Add(t);
        foreach (Transform child in t)
            Collect(child, all);
    }

    // A touch reaches only an active object with an enabled collider.
    static GameObject Touch(string path)
    {
        GameObject go = Resolve(path);
        if (go == null)
            Output("not found: " + path);
        else if (!go.activeInHierarchy || !go.GetComponents<Collider>().Any(c => c.enabled))
        {
            Output("not reached: " + path);
            go = null;
        }
        return go;
    }

    // Sends message/argument pairs in turn (null argument: no argument).
    static void Send(string path, params object[] messages)
    {
        GameObject go = Touch(path);
        // Messages must come in name/argument pairs, and the loop stops at once when Touch found
        // nothing.
        for (int i = 0; go != null && i < messages.Length; i += 2)
            go.SendMessage((string)messages[i], messages[i + 1]);
    }

    static void Press(string[] args)
    {
        // Arguments are rejoined with single spaces, so names containing spaces still resolve.
        string path = string.Join(" ", args);
        // A position is taken only with at least three arguments: "press RightDisk 10 20" presses
        // RightDisk with the mouse at 10,20. "press 10 20" has two arguments, so it looks for an
        // object named "10 20".
        if (args.Length >= 3 && float.TryParse(args[^2], NumberStyles.Float, Inv, out float x) && float.TryParse(args[^1], NumberStyles.Float, Inv, out float y))
        {
            path = string.Join(" ", args.Take(args.Length - 2));
            Input.SetMousePosition(new Vector3(x, y, 0));
        }
        // Overwritten even when the touch fails, so a missed press leaves later drag and release
        // with nothing to send to.
        pressed = Touch(path);
        if (pressed != null)
            pressed.SendMessage("OnPress", true);
    }

    static void Slide(string[] args)
    {
        // The first argument is the value and the rest is the path. Resolve is used rather than
        // Touch, so an inactive slider or one without a collider can still be set; "slide 0.25
        // CrossFade" sets the crossfade to 0.25.
        GameObject go = Resolve(string.Join(" ", args.Skip(1)));
        UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
        if (slider == null)
            Output("no slider: " + string.Join(" ", args.Skip(1)));
        else
            slider.value = F(args[0]);
    }

    static void Key(string keys)
    {
        // All names are parsed, case-insensitively, before any key goes down, so a bad name throws
        // ArgumentException and leaves no key held. For example, "leftcontrol+s" holds two keys.
        KeyCode[] codes = keys.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray();
        foreach (KeyCode k in codes)
            Input.SetKey(k, true);
        // The keys stay down for exactly this frame. They are released before the frame that Run
        // steps afterwards.
        Engine.Step();
        foreach (KeyCode k in codes)
            Input.SetKey(k, false);
    }

    // Prints the object and its children, one line each, indented by depth.
    public static void Show(string path)
    {
        GameObject go = Resolve(path);
        if (go == null)
            Output("not found: " + path);
        else
            Show(go.transform, 0);
    }

    static void Show(Transform t, int depth)
    {
        // Two spaces of indent per depth; "[inactive]" reflects only activeSelf, not whether a
        // parent is inactive.
        var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        GameObject go = t.gameObject;
        if (!go.activeSelf)
            sb.Append(" [inactive]");
        foreach (Component c in go.GetComponents<Component>())
        {
            // Each component takes only the first case it matches, in the order listed.
            switch (c)
            {
                case UILabel l:
                    sb.Append(" label=\"").Append(l.text).Append("\" a=").Append(N(l.alpha));
                    break;
                case UISprite s:
                    sb.Append(" sprite=").Append(s.spriteName).Append(" a=").Append(N(s.alpha));
                    // Color is printed only when its RGB differs from white; alpha is printed
                    // separately.
                    if (s.color.r != 1 || s.color.g != 1 || s.color.b != 1)
                        sb.Append(" color=").Append(N(s.color.r)).Append(',').Append(N(s.color.g)).Append(',').Append(N(s.color.b));
                    if (s.isAnchored)
                        sb.Append(" size=").Append(s.width).Append('x').Append(s.height);
                    break;
                case UITexture x:
                    sb.Append(" texture=").Append(x.mainTexture != null ? x.mainTexture.name + "(" + x.mainTexture.width + "x" + x.mainTexture.height + ")" : "none").Append(" a=").Append(N(x.alpha));
                    break;
                case UIWidget w:
                    if (w.alpha != 1)
                        sb.Append(" a=").Append(N(w.alpha));
                    // A plain widget's size is printed only when it differs from 100x100.
                    if (w.width != 100 || w.height != 100)
                        sb.Append(" size=").Append(w.width).Append('x').Append(w.height);
                    break;
                case Parser _:
                    sb.Append(" language=").Append(Localization.language);
                    break;
                case UIPanel p:
                    sb.Append(" panel a=").Append(N(p.alpha));
                    break;
                case UISlider sl:
                    sb.Append(" slider=").Append(N(sl.value));
                    break;
                case UIKnob k:
                    sb.Append(" knob=").Append(N(k.value));
                    break;
                case AudioSource a:
                    sb.Append(" audio=").Append(a.clip != null ? a.clip.name : "none").Append(a.isPlaying ? " playing" : " stopped")
                        .Append(" t=").Append(N(a.time)).Append(" vol=").Append(N(a.volume));
                    if (a.mute)
                        sb.Append(" muted");
                    if (a.loop)
                        sb.Append(" loop");
                    break;
                case UITweener tw:
                    sb.Append(' ').Append(tw.GetType().Name).Append(tw.enabled ? " on" : " off");
                    break;
                case Collider col:
                    if (!col.enabled)
                        sb.Append(' ').Append(col.GetType().Name).Append(" off");
                    break;
                case OtherButtonControl o:
                    if (o.state)
                        sb.Append(" open");
                    break;
                case DiskControl d:
                    sb.Append(" song=").Append(d.curSong).Append(d.isPlaying ? " spinning" : "");
                    // Only the values the mixer reports through GetFloat are printed.
                    if (d.mixer != null)
                        foreach (string p in MixerParams)
                            if (d.mixer.audioMixer.GetFloat(p, out float v))
                                sb.Append(' ').Append(p).Append('=').Append(N(v));
                    break;
            }
        }
        // Position is printed when it is nonzero or a tweener is present, so a tweened object at
        // the origin still shows it; only x and y are printed.
        if (go.GetComponent<UITweener>() != null || t.localPosition != Vector3.zero)
            sb.Append(" pos=").Append(N(t.localPosition.x)).Append(',').Append(N(t.localPosition.y));
        // Only the z rotation and the x scale appear, and each only when it differs from its
        // default.
        if (t.localEulerAngles.z != 0)
            sb.Append(" rot=").Append(N(t.localEulerAngles.z));
        if (t.localScale != Vector3.one)
            sb.Append(" scale=").Append(N(t.localScale.x));
        Output(sb.ToString());
        // Children are printed after their parent, one level deeper.
        foreach (Transform child in t)
            Show(child, depth + 1);
    }

    /// <summary>
    /// Rounds to two places; adding 0.0 turns -0 into 0, so N(-0.001f) prints "0" and N(0.499f)
    /// prints "0.5".
    /// </summary>
    static string N(float f) => (Math.Round(f, 2) + 0.0).ToString(Inv);
}

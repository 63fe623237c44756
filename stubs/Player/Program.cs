// Stands in for the Unity player: it loads the first scene's root object, `GameMain` with the
// game's boot behaviour, and runs the frame loop (Awake, OnEnable, Start, Update, coroutines,
// LateUpdate) with Time advancing. The screen and touch input are devices; typed lines on
// standard input stand in for them:
//   show                     prints each shown window with the text of its labels and inputs
//                            (each message tip that the game shows is printed as "tip: TEXT"; the
//                            message boxes and the novice guide's windows count as windows)
//   click WINDOW PATH [X Y]  fires the click handlers of that object of the window, the touch at the
//                            screen's centre or at pixel X, Y (from the bottom left), e.g. on a model
//                            (a part NAME#N of PATH: the Nth, from 0, of the children named NAME;
//                            WINDOW may be a root object too: Root, the models' head-top labels;
//                            a path that the window doesn't hold prints "no such object"; an object
//                            that is inactive or whose collider is disabled, "not active")
//   type WINDOW PATH TEXT    sets an input's value and fires its change handlers
//   submit WINDOW PATH       submits that input, as its Return key does (its submit handlers)
//   drag WINDOW PATH DX DY   drags that object by DX, DY screen pixels (drag start, drag, drag end)
//   press WINDOW PATH SECONDS  holds a touch on that object for SECONDS (a long press: OnPress true,
//                            the frames run on, OnPress false); no further line is taken meanwhile
//   key NAME                 presses the key NAME (a KeyCode name, e.g. F, Space, UpArrow, Keypad7)
//                            for one frame: Input.GetKeyDown/GetKey/anyKeyDown in that frame,
//                            GetKeyUp in the next, and a KeyDown (then KeyUp) Event.current in OnGUI
//   wait SECONDS             takes no further line for that long (the frames run on)
//   quit                     ends the program (so does the end of the input, or Application.Quit)
// The frame loop runs on at real time while nobody types; one line is taken between two frames.
//
//   dotnet run --project stubs/Player [-- --assets DIR]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 30f;

    // The typed lines, read on their own thread so that the frame loop runs on while nobody types.
    static readonly System.Collections.Concurrent.BlockingCollection<string> Lines = new System.Collections.Concurrent.BlockingCollection<string>();

    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
            if (args[i] == "--assets") PlayerLoopDriver.AssetsRoot = args[i + 1];

        new Thread(() =>
        {
            string read;
            while ((read = Console.ReadLine()) != null) Lines.Add(read);
            Lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // The first scene, GameMain: NGUI's "UI Root" with its camera, the "DanceRoot" that the
        // stages and role selection put their models under, with the "Main Camera" that the rooms
        // film them with, and the root object that carries the game's boot behaviour.
        NGUIInput.CreateUIRoot();
        new GameObject("Main Camera", typeof(Camera)).transform.SetParent(new GameObject("DanceRoot").transform, false);
        new GameObject("GameMain").AddComponent<GameMain>();

        // The message tips (toasts) that the game shows, printed as they appear on the screen.
        Common.Messenger.Messenger<string>.AddListener("ShowMsgTips", tip => Console.WriteLine("tip: " + Localization.Get(tip)));
        Common.Messenger.Messenger<string>.AddListener("ShowMsgTipsById", tip => Console.WriteLine("tip: " + Localization.Get(tip)));

        // The frame loop, paced at real time; one typed line is taken between two frames, none
        // while a wait runs.
        float waitUntil = 0;
        GameObject held = null;
        while (!PlayerLoopDriver.QuitRequested)
        {
            PlayerLoopDriver.Step(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
            if (held != null && Time.realtimeSinceStartup >= waitUntil) { NGUIInput.Press(held, false); held = null; }
            if (Time.realtimeSinceStartup < waitUntil || !Lines.TryTake(out string line))
            {
                if (Lines.IsCompleted && Time.realtimeSinceStartup >= waitUntil) return 0;
                continue;
            }
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "show": Show(); break;
                case "click": Act(words, go => words.Length > 3 ? NGUIInput.Click(go, ParsePoint(words[3])) : NGUIInput.Click(go)); break;
                case "drag": Act(words, go => words.Length > 3 && NGUIInput.Drag(go, ParsePoint(words[3]))); break;
                case "type": Act(words, go => NGUIInput.Type(go, words.Length > 3 ? words[3] : "")); break;
                case "submit": Act(words, NGUIInput.Submit); break;
                case "press":
                    Act(words, go => { if (!NGUIInput.Press(go, true)) return false; held = go; return true; });
                    if (held != null) waitUntil = Time.realtimeSinceStartup + float.Parse(words.Length > 3 ? words[3] : "1", System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "key":
                    if (words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key) && Enum.IsDefined(typeof(KeyCode), key)) PlayerLoopDriver.PressKey(key);
                    else Console.WriteLine("no such key: " + (words.Length > 1 ? words[1] : ""));
                    break;
                case "wait": waitUntil = Time.realtimeSinceStartup + float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture); break;
                case "quit": return 0;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        return 0;
    }

    static bool IsWindow(Component c)
    {
        for (var t = c.GetType(); t != null; t = t.BaseType)
            if (t.Name == "UIWndBase") return true;
        // So are the novice guide's windows, the message box of UIMessageMgr while its root shows, and
        // the bubble over the carried spirit (a billboard).
        string name = c.GetType().Name;
        return name == "UI_NoviceGuideWnd" || name == "UI_NoviceGuideSelectWnd" || name == "UI_Billboard_SpiritBubble"
            || ((name == "UI_MessageBoxWnd" || name == "UI_MessageBoxAcceptWnd") && c.transform.Find("m_Root").gameObject.activeSelf);
    }

    static IEnumerable<GameObject> Windows() =>
        PlayerLoopDriver.AllGameObjects.Where(go => go != null && go.activeInHierarchy && go.GetComponents<Component>().Any(IsWindow));

    // A window goes by its object's name (without "(Clone)") or by its window class's name.
    static string NameOf(GameObject window) => window.name.Replace("(Clone)", "");
    static string ClassOf(GameObject window) => window.GetComponents<Component>().First(IsWindow).GetType().Name;

    static void Show()
    {
        foreach (var window in Windows())
        {
            Console.WriteLine("window " + NameOf(window) + " (" + ClassOf(window) + ")");
            foreach (var label in window.GetComponentsInChildren<UILabel>())
                if (!string.IsNullOrEmpty(label.text))
                    Console.WriteLine("  label " + PathOf(label.transform, window.transform) + ": " + label.text);
            foreach (var input in window.GetComponentsInChildren<UIInput>())
                Console.WriteLine("  input " + PathOf(input.transform, window.transform) + ": " + input.value);
        }
    }

    static Vector2 ParsePoint(string xy)
    {
        var p = xy.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return new Vector2(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    static string PathOf(Transform t, Transform root)
    {
        var parts = new List<string>();
        for (; t != null && t != root; t = t.parent) parts.Insert(0, t.name);
        return string.Join("/", parts);
    }

    static void Act(string[] words, Func<GameObject, bool> action)
    {
        if (words.Length < 3) { Console.WriteLine("usage: " + words[0] + " WINDOW PATH ..."); return; }
        var window = Windows().FirstOrDefault(w => NameOf(w) == words[1] || ClassOf(w) == words[1])
            ?? RootObject(words[1]);
        var target = window == null ? null : Find(window.transform, words[2]);
        if (target == null) { Console.WriteLine("no such object: " + words[1] + " " + words[2]); return; }
        if (!action(target.gameObject)) Console.WriteLine("not active: " + words[1] + " " + words[2]);
    }

    // Not a window: a shown root object by that name, e.g. "Root", the models' head-top labels (billboards).
    static GameObject RootObject(string name) =>
        PlayerLoopDriver.AllGameObjects.FirstOrDefault(go => go != null && go.activeInHierarchy && go.transform.parent == null && go.name == name);

    // PATH as Transform.Find reads it, but only what the window holds: no blank child is made on
    // demand for a path that isn't there. A part "NAME#N" is the Nth (from 0) of the children named
    // NAME: the cells that a list clones from one template all carry its name.
    static Transform Find(Transform root, string path)
    {
        Transform cur = root;
        foreach (string part in path.Split('/'))
        {
            if (cur == null) return null;
            if (part.Length == 0) continue;
            if (part == "..") { cur = cur.parent; continue; }
            int hash = part.IndexOf('#');
            string name = hash < 0 ? part : part.Substring(0, hash);
            int n = hash < 0 ? 0 : int.Parse(part.Substring(hash + 1));
            cur = cur.Cast<Transform>().Where(c => c != null && c.name == name).ElementAtOrDefault(n);
        }
        return cur;
    }
}

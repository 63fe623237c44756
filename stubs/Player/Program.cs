// Stands in for the Unity player: it loads the first scene's root object, `GameMain` with the
// game's boot behaviour, and runs the frame loop (Awake, OnEnable, Start, Update, coroutines,
// LateUpdate) with Time advancing. The screen and touch input are devices; typed lines on
// standard input stand in for them:
//   show                     prints each shown window with the text of its labels and inputs
//   click WINDOW PATH        fires the click handlers of that object of the window
//   type WINDOW PATH TEXT    sets an input's value and fires its change handlers
//   wait SECONDS             runs the frame loop for that long
//   quit                     ends the program (so does the end of the input)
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

    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
            if (args[i] == "--assets") PlayerLoopDriver.AssetsRoot = args[i + 1];

        // The first scene, GameMain: NGUI's "UI Root" with its camera, and the root object that
        // carries the game's boot behaviour.
        NGUIInput.CreateUIRoot();
        new GameObject("GameMain").AddComponent<GameMain>();
        Run(0.5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "show": Show(); break;
                case "click": Act(words, go => NGUIInput.Click(go)); break;
                case "type": Act(words, go => NGUIInput.Type(go, words.Length > 3 ? words[3] : "")); break;
                case "wait": Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "quit": return 0;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
            Run(FrameTime);
        }
        return 0;
    }

    // Runs frames for that much game time, paced at real time so that network replies arrive.
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameTime)
        {
            PlayerLoopDriver.Step(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
        }
    }

    static bool IsWindow(Component c)
    {
        for (var t = c.GetType(); t != null; t = t.BaseType)
            if (t.Name == "UIWndBase") return true;
        return false;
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

    static string PathOf(Transform t, Transform root)
    {
        var parts = new List<string>();
        for (; t != null && t != root; t = t.parent) parts.Insert(0, t.name);
        return string.Join("/", parts);
    }

    static void Act(string[] words, Func<GameObject, bool> action)
    {
        if (words.Length < 3) { Console.WriteLine("usage: " + words[0] + " WINDOW PATH ..."); return; }
        var window = Windows().FirstOrDefault(w => NameOf(w) == words[1] || ClassOf(w) == words[1]);
        var target = window == null ? null : window.transform.Find(words[2]);
        if (target == null) { Console.WriteLine("no such object: " + words[1] + " " + words[2]); return; }
        if (!action(target.gameObject)) Console.WriteLine("not active: " + words[1] + " " + words[2]);
    }
}

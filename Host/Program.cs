// The start: plays the part of the Unity player. Loads scene Init, runs 3 seconds of frames, then reads the
// commands of the README from standard input, one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        Engine.Setup(i >= 0 && i + 1 < args.Length ? args[i + 1] : "save");
        Engine.LoadFirstScene("Init");
        Engine.Run(3f);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            switch (w[0])
            {
                case "wait": Engine.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "screen": foreach (string s in ScreenLines()) Console.WriteLine(s); break;
                case "tap": Tap(line.Substring(line.IndexOf(' ') + 1).Trim()); break;
                case "back": Engine.SetKeyDown(KeyCode.Escape); Engine.Run(1f); break;
                case "drag": Drag(w.Skip(1).Select(float.Parse).ToArray()); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "quit": Engine.Quit(); break;
                default: Console.WriteLine("unknown command " + w[0]); break;
            }
        }
        if (!Engine.QuitRequested) Engine.Quit();
    }

    public static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

    /// <summary>What is shown: every active Text and TextMesh with its text, and every active Button.</summary>
    public static string[] ScreenLines()
    {
        return Engine.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go =>
            go.GetComponents<Component>().Select(c =>
                c is Text t && t.enabled ? "text " + PathOf(go.transform) + " = " + t.text
                : c is TextMesh m ? "text " + PathOf(go.transform) + " = " + m.text
                : c is Button b && b.enabled ? "button " + PathOf(go.transform) : null).Where(s => s != null)).ToArray();
    }

    public static void Tap(string name)
    {
        Button button = Engine.AllComponents<Button>().FirstOrDefault(b => b.enabled && PathOf(b.transform).EndsWith(name));
        if (button == null) Console.WriteLine("no button " + name);
        else button.onClick.Invoke();
        Engine.Run(1f);
    }

    private static void Drag(float[] p)
    {
        const int steps = 10;
        for (int s = 0; s <= steps; s++)
        {
            Engine.SetMouse(new Vector3(p[0] + (p[2] - p[0]) * s / steps, p[1] + (p[3] - p[1]) * s / steps, 0f), true);
            Engine.Frame();
        }
        Engine.SetMouse(new Vector3(p[2], p[3], 0f), false);
        Engine.Run(1f);
    }
}

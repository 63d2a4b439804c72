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
                case "drag": Drag(w.Skip(1).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray()); break;
                case "touch": Touch(w[1], w[2], w.Length > 3 && w[3] == "trigger"); break;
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

    private static void Touch(string nameA, string nameB, bool trigger)
    {
        Component a = Named(nameA), b = Named(nameB);
        if (a == null || b == null) Console.WriteLine("no object " + (a == null ? nameA : nameB));
        else Touch(a, b, trigger);
    }

    /// <summary>A game class's N-th active object in screen order (Name#N, from 1), or the scene's collider on a
    /// layer: a bare object, since scenes are not written.</summary>
    public static Component Named(string name)
    {
        string[] p = name.Split('#');
        Type type = Engine.FindType(p[0]);
        if (type != null) return Engine.AllComponents<Component>().Where(type.IsInstanceOfType).Skip(p.Length > 1 ? int.Parse(p[1]) - 1 : 0).FirstOrDefault();
        int layer = LayerMask.NameToLayer(name);
        if (layer < 0) return null;
        return Engine.AllComponents<Collider2D>().FirstOrDefault(c => c.gameObject.layer == layer)
            ?? new GameObject(name) { layer = layer }.AddComponent<BoxCollider2D>();
    }

    /// <summary>A contact as the engine delivers it to both objects: a trigger when asked or when either collider is
    /// one, else a collision. An object without a collider gets a box, as its prefab has one. Then one frame.</summary>
    public static void Touch(Component a, Component b, bool trigger)
    {
        Collider2D ca = a.GetComponent<Collider2D>() ?? a.gameObject.AddComponent<BoxCollider2D>();
        Collider2D cb = b.GetComponent<Collider2D>() ?? b.gameObject.AddComponent<BoxCollider2D>();
        bool isTrigger = trigger || ca.isTrigger || cb.isTrigger;
        Send(a, isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", isTrigger ? (object)cb : new Collision2D(cb, ca));
        Send(b, isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", isTrigger ? (object)ca : new Collision2D(ca, cb));
        Engine.Frame();
    }

    private static void Send(Component target, string message, object contact)
    {
        foreach (MonoBehaviour m in target.gameObject.GetComponents<MonoBehaviour>()) Engine.Call(m, message, contact);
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

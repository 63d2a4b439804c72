// Boots the game the way the host does (Engine calls), in a fresh save folder, after clearing the statics that a
// previous boot in this process left behind.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Harness
{
    public static string Boot(string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.Setup(dir);
        ResetStatics();
        Engine.LoadFirstScene("Init");
        Engine.Run(3f);
        return dir;
    }

    /// <summary>Quits as the host does, then boots again on the same folder.</summary>
    public static void Restart(string dir)
    {
        Engine.Quit();
        Boot(dir);
    }

    /// <summary>Lazy instances go back to null, collections and events to new empty ones, values to their default.</summary>
    private static void ResetStatics()
    {
        var core = new[] { "UnityEngine", "UnityEngine.UI", "UnityEngine.Events", "UnityEngine.SceneManagement" };
        foreach (Type t in typeof(Engine).Assembly.GetTypes())
        {
            if (core.Contains(t.Namespace) || t.ContainsGenericParameters) continue;
            Type owner = t.BaseType != null && t.BaseType.IsGenericType ? t.BaseType : t;
            foreach (FieldInfo f in owner.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Concat(t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                Type type = f.FieldType;
                bool fresh = !type.IsValueType && type != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(type)
                    && type != t && type.GetConstructor(Type.EmptyTypes) != null && !owner.GetGenericArguments().Contains(type);
                f.SetValue(null, type.IsValueType ? Activator.CreateInstance(type) : fresh ? Activator.CreateInstance(type) : null);
            }
        }
    }

    public static string[] Screen() { return Program.ScreenLines(); }

    /// <summary>The text of the first shown Text whose path ends with the name, or null.</summary>
    public static string Text(string pathEnd)
    {
        string prefix = "text ";
        string line = Screen().FirstOrDefault(s => s.StartsWith(prefix) && s.Substring(0, s.IndexOf(" = ")).EndsWith(pathEnd));
        return line?.Substring(line.IndexOf(" = ") + 3);
    }

    public static bool HasButton(string pathEnd) { return Screen().Any(s => s.StartsWith("button ") && s.EndsWith(pathEnd)); }

    public static void Tap(string name) { Program.Tap(name); }

    public static void Back()
    {
        Engine.SetKeyDown(KeyCode.Escape);
        Engine.Run(1f);
    }

    public static T Find<T>() where T : Component { return Engine.AllComponents<T>().FirstOrDefault(); }
}

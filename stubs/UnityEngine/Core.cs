// Stand-in for Unity's runtime services: Time (simulated, 1/60 s a frame), Input (set by the host), Application,
// Screen (1080 x 1920), Debug, PlayerPrefs (ints in one JSON file in persistentDataPath, written at every set), Resources
// (Resources/<path>.json text assets and ScriptableObjects, prefabs of a class's name, blank art), Camera,
// LayerMask, SceneManager, the yield instructions and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Same as deltaTime, whereas Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        /// <summary>
        /// Simulated from the frame count rather than wall-clock time as in Unity: at frame 120 it
        /// reads 120 times Engine.FrameTime, whatever timeScale is.
        /// </summary>
        public static float realtimeSinceStartup { get { return frameCount * Engine.FrameTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { A = 97, D = 100, S = 115, Escape = 27 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        private static bool pressed, wasPressed;
        internal static bool mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }

        internal static void Reset() { keysDown.Clear(); keysThisFrame.Clear(); pressed = wasPressed = mouseDown = mouseUp = false; mousePosition = Vector3.zero; }
        internal static void SetMouse(Vector3 position, bool isPressed) { mousePosition = position; pressed = isPressed; }
        internal static void BeginFrame()
        {
            keysThisFrame = new HashSet<KeyCode>(keysDown);
            keysDown.Clear();
            mouseDown = pressed && !wasPressed;
            mouseUp = !pressed && wasPressed;
            wasPressed = pressed;
        }
        internal static void EndFrame() { keysThisFrame.Clear(); mouseDown = mouseUp = false; }

        public static bool GetKeyDown(KeyCode key) { return keysThisFrame.Contains(key); }
        /// <summary>
        /// Only the left button (0) can ever read as pressed here, whereas Unity also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.GetFullPath("save");
        /// <summary>
        /// Fixed answers: never the editor, version 1.0 and English, whereas Unity reports the
        /// running player's own settings and the device language.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate;
        public static bool runInBackground;
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
        public static void Quit() { Engine.Quit(); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values = new Dictionary<string, int>();
        private static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            values = System.IO.File.Exists(File)
                ? JsonConvert.DeserializeObject<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) ?? new Dictionary<string, int>()
                : new Dictionary<string, int>();
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // The whole file is rewritten on every SetInt, unlike Unity, which writes PlayerPrefs
            // on Save or on quitting.
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(values));
        }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Engine.LoadPrefab(path);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = Path.Combine(Engine.ResourcesPath, path + ".json");
            if (type == typeof(TextAsset))
                return System.IO.File.Exists(file) ? new TextAsset { name = name, text = System.IO.File.ReadAllText(file) } : null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!System.IO.File.Exists(file)) return null;
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                JsonConvert.PopulateObject(System.IO.File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            // Any other type yields a fresh blank instance even when no such asset exists, whereas
            // Unity's Resources.Load returns null for a missing asset.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        public static void UnloadUnusedAssets() { }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Engine.LayerIndex(layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int i = NameToLayer(n); if (i >= 0) mask |= 1 << i; }
            return mask;
        }
    }

    public class Camera : Behaviour
    {
        private static Camera s_main;
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                // Unity returns null when no camera is tagged MainCamera; this stub makes one at z
                // = -10 and keeps it across scene loads.
                if (s_main == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera" };
                    go.transform.position = new Vector3(0f, 0f, -10f);
                    DontDestroyOnLoad(go);
                    s_main = go.AddComponent<Camera>();
                }
                return s_main;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }
    }

    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}

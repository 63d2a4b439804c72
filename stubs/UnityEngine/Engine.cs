// Stand-in for the Unity player loop: the one class that the host drives (paths, the first scene, one frame,
// input, pause and quit). It sends the messages in Unity's order, runs coroutines and Invoke, destroys at the end
// of the frame, loads scenes as one root object carrying the class of the scene's name, and builds prefabs as
// blank views of the class of their name, wired as Resources/prefabs.json says (see DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<Transform> roots = new List<Transform>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static List<Object> destroyQueue = new List<Object>();
        private static List<Animator> animators = new List<Animator>();
        private static string pendingScene;
        private static int building;
        private static float fixedAccumulator;
        private static JObject prefabData;
        private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested { get; internal set; }

        private class InvokeEntry { public MonoBehaviour owner; public string method; public float time; }

        /// <summary>Clears every object and all time, and sets the save folder; the host and tests start here.</summary>
        public static void Setup(string dataPath)
        {
            foreach (Transform t in roots.ToArray()) DestroyNow(t.gameObject);
            roots.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); animators.Clear(); prefabs.Clear();
            pendingScene = null; building = 0; fixedAccumulator = 0f; QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Load();
        }

        public static void LoadFirstScene(string name) { SceneManagement.SceneManager.LoadScene(name); LoadPendingScene(); }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            StartPending();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                foreach (Rigidbody2D body in AllComponents<Rigidbody2D>()) body.Step(Time.fixedDeltaTime);
            }
            // Unity sends OnMouseDown, OnMouseDrag and OnMouseUp only to the object whose collider
            // the press hit. Here, with no hit test, every started, active and enabled behaviour
            // gets them. A frame that both presses and releases sends OnMouseDown and OnMouseUp
            // but no OnMouseDrag.
            if (Input.mouseDown) Broadcast("OnMouseDown");
            else if (Input.GetMouseButton(0)) Broadcast("OnMouseDrag");
            if (Input.mouseUp) Broadcast("OnMouseUp");
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines();
            RunAnimators();
            Broadcast("LateUpdate");
            Input.EndFrame();
            EndOfFrame();
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        public static void SetKeyDown(KeyCode key) { Input.keysDown.Add(key); }
        public static void SetMouse(Vector3 position, bool pressed) { Input.SetMouse(position, pressed); }

        // ---- objects ----
        internal static void Register(GameObject go) { if (!go.isPrefab && !roots.Contains(go.transform)) roots.Add(go.transform); }
        internal static void Unroot(GameObject go) { roots.Remove(go.transform); }

        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        public static List<T> AllComponents<T>() where T : class
        {
            var list = new List<T>();
            foreach (GameObject go in AllObjects().ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list;
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static Component AddComponent(GameObject go, Type type, bool wire)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            if (type == typeof(Animator) || type.IsSubclassOf(typeof(Animator))) animators.Add((Animator)c);
            if (wire && !go.isPrefab)
            {
                building++;
                foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                    if (go.GetComponent(r.m_Type0) == null) AddComponent(go, Concrete(r.m_Type0), false);
                Wire(c);
                building--;
            }
            if (building == 0 && go.activeInHierarchy) Activate(go);
            return c;
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building > 0) return;
            if (nowActive) { Activate(go); return; }
            foreach (GameObject g in Subtree(go))
            {
                foreach (Coroutine co in coroutines.Where(co => co.owner != null && co.owner.gameObject == g).ToList()) StopCoroutine(co);
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                    if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
            }
        }

        private static void Activate(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
            {
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (!g.activeInHierarchy || b.destroyed) break;
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (b.enabled && !b.onEnableCalled && g.activeInHierarchy && !b.destroyed) { b.onEnableCalled = true; Call(b, "OnEnable"); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy || building > 0) return;
            if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
        }

        private static void StartPending()
        {
            foreach (Behaviour b in AllComponents<Behaviour>())
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                object r = Call(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in AllComponents<Behaviour>())
                if (b.isActiveAndEnabled && !b.destroyed && (b.started || message.StartsWith("OnApplication")))
                    Call(b, message, args);
        }

        /// <summary>Calls a message by name at any access level, as Unity does; null when the class has none.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
            return methods[key] = found;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj)
        {
            if ((object)obj != null) destroyQueue.Add(obj);
        }

        private static void EndOfFrame()
        {
            var due = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object obj in due) DestroyNow(obj);
            if (pendingScene != null) LoadPendingScene();
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Subtree(go).ToList())
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                foreach (GameObject g in Subtree(go).ToList()) g.destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.children.Remove(go.transform);
                roots.Remove(go.transform);
            }
            else if (obj is Component c) { DestroyComponent(c); if (!(c is Transform)) c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
            }
            coroutines.RemoveAll(co => co.owner == c);
            invokes.RemoveAll(i => i.owner == c);
            if (c is Animator a) animators.Remove(a);
            c.destroyed = true;
        }

        // ---- scenes ----
        internal static void RequestScene(string name) { pendingScene = name; }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (Transform t in roots.ToArray()) if (!t.gameObject.keepOnLoad) DestroyNow(t.gameObject);
            Build(FindType(name), name);
        }

        public static Type FindType(string name)
        {
            Type t = typeof(Engine).Assembly.GetType(name);
            return t != null && t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract ? t : null;
        }

        // ---- prefabs, cloning and wiring ----
        internal static GameObject LoadPrefab(string path)
        {
            // Only the text after the last '/' is kept, so Resources.Load of "a/Enemy" and
            // "b/Enemy" return one cached prefab here, while Unity loads each from its own folder.
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (prefabs.TryGetValue(name, out GameObject p)) return p;
            Type type = FindType(name);
            if (type == null) return null;
            p = new GameObject(name, true) { prefabType = type };
            return prefabs[name] = p;
        }

        private static GameObject Build(Type type, string name)
        {
            building++;
            var go = new GameObject(name);
            ApplyObjectData(go, type);
            AddComponent(go, type, true);
            building--;
            if (building == 0 && go.activeInHierarchy) Activate(go);
            return go;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null)
            {
                // Unity's Instantiate of an asset copies the asset's serialized data. Here a clone
                // of anything that is neither a GameObject nor a component is a fresh instance of
                // the same type that keeps only the name.
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                asset.name = original.name;
                return asset;
            }
            building++;
            GameObject clone;
            if (source.isPrefab) clone = Build(source.prefabType, source.name + "(Clone)");
            else
            {
                clone = new GameObject(source.name + "(Clone)") { layer = source.layer, tag = source.tag };
                // Only the components of this one object are copied, skipping the first. The
                // source's children are not cloned, unlike Unity's Instantiate, which copies the
                // whole hierarchy.
                foreach (Component c in source.components.Skip(1))
                {
                    Component copy = clone.GetComponent(c.GetType()) ?? AddComponent(clone, c.GetType(), true);
                    // Fields that hold a Unity object or any array are not copied, so the clone
                    // keeps what wiring gave it. Unity copies them and points references into the
                    // source's own hierarchy at the matching parts of the clone.
                    foreach (FieldInfo f in SerializedFields(c.GetType()))
                        if (!typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsArray) f.SetValue(copy, f.GetValue(c));
                }
                if (!source.activeSelf) clone.SetActive(false);
            }
            if (parent != null) clone.transform.SetParent(parent, false);
            building--;
            if (building == 0 && clone.activeInHierarchy) Activate(clone);
            return original is Component ? clone.GetComponent(original.GetType()) : (Object)clone;
        }

        private static JObject PrefabData
        {
            get
            {
                if (prefabData == null)
                {
                    string file = Path.Combine(ResourcesPath, "prefabs.json");
                    prefabData = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                }
                return prefabData;
            }
        }

        /// <summary>The prefabs.json entry of a class, merged with those of its base classes (the class's own wins).</summary>
        internal static JToken ClassData(Type type, string key)
        {
            JToken result = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                JToken v = PrefabData[t.Name]?[key];
                if (v == null) continue;
                if (result == null) result = v.DeepClone();
                else if (result is JObject o && v is JObject b) o.Merge(b, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Union });
            }
            return result;
        }

        internal static int LayerIndex(string layerName)
        {
            var layers = PrefabData["layers"] as JArray;
            return layers == null ? -1 : layers.Select(l => (string)l).ToList().IndexOf(layerName);
        }

        private static void ApplyObjectData(GameObject go, Type type)
        {
            JToken layer = ClassData(type, "layer"), tag = ClassData(type, "tag");
            if (layer != null) go.layer = layer.Type == JTokenType.Integer ? (int)layer : LayerIndex((string)layer);
            if (tag != null) go.tag = (string)tag;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && !f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }

        private static readonly Type[] AssetTypes = { typeof(Sprite), typeof(AudioClip), typeof(Font), typeof(Material), typeof(Texture2D) };
        private static readonly Type[] SameObjectTypes = { typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator) };

        private static void Wire(Component c)
        {
            Type type = c.GetType();
            if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
            {
                // Engine components get only their art (an Image's sprite): a blank asset, as the game's fields do.
                foreach (FieldInfo f in SerializedFields(type))
                    if (f.GetValue(c) == null && AssetTypes.Contains(f.FieldType)) f.SetValue(c, Placeholder(c, f.FieldType, f.Name, null));
                return;
            }
            GameObject go = c.gameObject;
            ApplyObjectData(go, type);
            JToken children = ClassData(type, "children");
            if (children != null)
                foreach (string path in children.Values<string>()) ChildPath(go.transform, path);
            JToken collider = ClassData(type, "collider");
            if (collider != null && go.GetComponent<Collider2D>() == null) AddComponent(go, typeof(Engine).Assembly.GetType("UnityEngine." + (string)collider), false);
            var keepNull = ClassData(type, "null")?.Values<string>().ToList() ?? new List<string>();
            var inactive = ClassData(type, "inactive")?.Values<string>().ToList() ?? new List<string>();
            var required = type.GetCustomAttributes<RequireComponent>(true).Select(r => r.m_Type0).ToList();
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (f.GetValue(c) != null || keepNull.Contains(f.Name)) continue;
                if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                {
                    JToken len = ClassData(type, "arrays")?[f.Name];
                    var array = Array.CreateInstance(f.FieldType.GetElementType(), len == null ? 0 : (int)len);
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(Placeholder(c, f.FieldType.GetElementType(), f.Name + i, required), i);
                    f.SetValue(c, array);
                }
                else if (typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    Object o = Placeholder(c, f.FieldType, f.Name, required);
                    f.SetValue(c, o);
                    if (inactive.Contains(f.Name)) (o as GameObject ?? (o as Component)?.gameObject)?.SetActive(false);
                }
            }
        }

        private static Object Placeholder(Component owner, Type type, string name, List<Type> required)
        {
            GameObject go = owner.gameObject;
            if (AssetTypes.Any(a => a.IsAssignableFrom(type)))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type == typeof(GameObject)) return NewChild(go, name);
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            if (SameObjectTypes.Any(s => s.IsAssignableFrom(type)) || required.Any(r => type.IsAssignableFrom(r)))
                return go.GetComponent(type) ?? AddComponent(go, Concrete(type), false);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return NewChild(go, name).transform;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Component found = t.gameObject.GetComponent(type);
                if (found != null) return found;
            }
            if (type.IsAbstract) return null;
            return AddComponent(NewChild(go, name), type, true);
        }

        private static Type Concrete(Type type) { return type == typeof(Collider2D) ? typeof(BoxCollider2D) : type; }

        private static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static void ChildPath(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
                t = t.Find(part) ?? NewChild(t.gameObject, part).transform;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }

        private static void Step(Coroutine co)
        {
            co.wait = null;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is Coroutine other && other.done) continue;
                co.wait = current;
                co.waitFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                object w = co.wait;
                bool ready;
                // Any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator
                // counts as a one-frame wait and resumes after the next frame's Update. So
                // WaitForEndOfFrame or WaitForFixedUpdate, which Unity resumes at the end of the
                // frame or after the next FixedUpdate, do not wait for those points here.
                if (co.waitFrame >= Time.frameCount) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.waitUntil;
                else if (w is Coroutine other) ready = other.done;
                else ready = true;
                if (ready) Step(co);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (e.time > Time.time || !invokes.Contains(e)) continue;
                invokes.Remove(e);
                if (e.owner != null) Call(e.owner, e.method);
            }
        }

        // ---- Animator ----
        private static void RunAnimators()
        {
            foreach (Animator a in animators.ToList())
            {
                if (a == null || !a.isActiveAndEnabled) continue;
                foreach (string state in a.Finish())
                    foreach (Component c in a.gameObject.components.ToArray())
                    {
                        JToken calls = ClassData(c.GetType(), "animations")?[state];
                        if (calls != null) foreach (string m in calls.Values<string>()) Call(c, m);
                    }
            }
        }
    }
}

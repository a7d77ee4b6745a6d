// Stand-in for the Unity player itself: the player loop, scenes, prefabs and input as the host (example, tests) drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Component> created = new List<Component>();
        internal static readonly HashSet<Component> awoken = new HashSet<Component>();
        internal static readonly HashSet<Component> started = new HashSet<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        static readonly List<Action> nextFrame = new List<Action>();
        internal static int building;
        static readonly List<Component> pendingAwake = new List<Component>();

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static string pendingLevel;

        public static Dictionary<string, string> Settings = new Dictionary<string, string>();
        public static string Setting(string name, string defaultValue) =>
            Settings.TryGetValue(name, out var v) ? v : Environment.GetEnvironmentVariable(name) ?? defaultValue;
        public static event Action FrameStarted;
        public static Action PhysicsStep;
        public static Vector2? Tap;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> Log = new List<string>();
        public static float FrameStep = 0.02f;

        public static string DataDir => Setting("GAME_DATA_DIR", Path.Combine(Directory.GetCurrentDirectory(), "data"));

        // ---- set-up ----
        public static void Reset(Dictionary<string, string> settings = null)
        {
            // Until none is left: an OnDestroy/OnDisable may make an object (a lazy singleton) while the others go.
            while (sceneObjects.Count > 0) { foreach (var g in sceneObjects.ToList()) g.DestroyNow(); sceneObjects.RemoveAll(g => g.destroyed); }
            pendingDestroy.Clear(); created.Clear(); awoken.Clear(); started.Clear();
            coroutines.Clear(); invokes.Clear(); timers.Clear(); nextFrame.Clear(); pendingAwake.Clear(); building = 0;
            scenes.Clear(); sceneOrder.Clear(); assets.Clear(); pendingLevel = null;
            Settings = settings ?? new Dictionary<string, string>();
            FrameStarted = null; PhysicsStep = null; Tap = null; QuitRequested = false; Log.Clear();
            Time.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.Load();
            foreach (var t in typeof(Host).Assembly.GetTypes())
            {
                var m = t.GetMethod("HostReset", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
                m?.Invoke(null, null);
            }
        }

        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }
        public static void RegisterAsset(string name, Object asset)
        {
            if (asset is GameObject go) foreach (var g in go.Hierarchy()) { g.MarkAsset(); pendingAwake.RemoveAll(c => c.gameObject == g); }
            assets[name] = asset;
        }

        // Objects made inside Build wake up (Awake, OnEnable) only when it returns, as a loaded scene's do.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0)
                {
                    var list = pendingAwake.ToList();
                    pendingAwake.Clear();
                    foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
                }
            }
        }

        public static void LoadFirstScene(string name) { Application.LoadLevel(name); LoadPending(); }

        // ---- the player loop ----
        public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }
        public static void Advance(float seconds) { int n = (int)Math.Round(seconds / FrameStep); Step(Math.Max(n, 1)); }

        static IEnumerable<MonoBehaviour> Live() =>
            created.ToList().OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && awoken.Contains(b));

        static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            var due = nextFrame.ToList();
            nextFrame.Clear();
            foreach (var action in due)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            FrameStarted?.Invoke();
            foreach (var b in Live().Where(b => !started.Contains(b)).ToList())
            {
                if (started.Contains(b) || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                started.Add(b);
                Messages.Send(b, "Start", null, false);
            }
            float now = Time.time;
            Time.inFixed = true;
            // Fixed steps catch up with no ceiling here, whereas Unity caps a frame's catch-up by
            // Time.maximumDeltaTime; with FrameStep 0.1 and fixedDeltaTime 0.02, each frame runs
            // five FixedUpdates.
            while (Time.fixedTime + Time.fixedDeltaTime <= now + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var b in Live().Where(started.Contains).ToList()) if (Alive(b)) Messages.Send(b, "FixedUpdate", null, false);
                PhysicsStep?.Invoke();
            }
            Time.inFixed = false;
            foreach (var b in Live().Where(started.Contains).ToList()) if (Alive(b)) Messages.Send(b, "Update", null, false);
            RunInvokes();
            RunCoroutines();
            foreach (var b in Live().Where(started.Contains).ToList()) if (Alive(b)) Messages.Send(b, "LateUpdate", null, false);
            // OnGUI is sent once a frame here, while Unity sends it once per GUI event, usually
            // several times a frame.
            foreach (var b in Live().ToList()) if (Alive(b)) Messages.Send(b, "OnGUI", null, false);
            Tap = null;
            FlushDestroy();
            Input.EndFrame();
            LoadPending();
        }
        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void RunInvokes()
        {
            foreach (var t in timers.Where(t => t.at <= Time.time).ToList()) { timers.Remove(t); t.action(); }
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-5f).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.at += inv.repeat; else invokes.Remove(inv);
                if (!Messages.Send(inv.owner, inv.method, null, false))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }
        internal static void Later(float at, Action action) => timers.Add((at, action));
        // Run at the start of the next frame, as a reply from a service would arrive; what it queues waits one more frame.
        internal static void NextFrame(Action action) => nextFrame.Add(action);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { owner = owner, method = method };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (co.resumeAt > Time.time + 1e-5f) continue;
                if (co.waitFor is Coroutine other && !other.done) continue;
                if (co.waitFor != null && KeepWaiting(co.waitFor)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
        static bool KeepWaiting(object o)
        {
            var p = o.GetType().GetProperty("keepWaiting");
            return p != null && (bool)p.GetValue(o);
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null; co.resumeAt = 0;
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is Coroutine || (y != null && !(y is YieldInstruction) && !(y is int))) co.waitFor = y;
                return;
            }
            co.done = true;
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) Object.DestroyImmediate(o);
            }
        }

        static void LoadPending()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            pendingLevel = null;
            FlushDestroy();
            foreach (var g in sceneObjects.Where(g => g.transform.parent == null && !g.keep).ToList()) g.DestroyNow();
            Application.loadedLevelName = name;
            Application.loadedLevel = sceneOrder.IndexOf(name);
            Build(scenes[name]);
            foreach (var c in created.ToList().OfType<MonoBehaviour>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
                Messages.Send(c, "OnLevelWasLoaded", Application.loadedLevel, true);
        }
        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        // ---- messages ----
        public static void BroadcastAll(string method, params object[] args)
        {
            foreach (var b in created.ToList().OfType<MonoBehaviour>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
                Messages.Send(b, method, args ?? new object[0]);
        }
        public static void SendApplicationPause(bool paused) => BroadcastAll("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focused) => BroadcastAll("OnApplicationFocus", focused);

        // ---- lifecycle of components ----
        internal static void Created(Component c)
        {
            created.Add(c);
            if (building > 0) pendingAwake.Add(c);
        }
        internal static void Awaken(Component c)
        {
            if (c.destroyed || !(c is MonoBehaviour b) || awoken.Contains(c)) return;
            awoken.Add(c);
            Messages.Send(c, "Awake", null, false);
            if (!c.destroyed && b.enabled && c.gameObject.activeInHierarchy) Messages.Send(c, "OnEnable", null, false);
        }
        internal static void Deactivated(Component c)
        {
            if (c is MonoBehaviour b && awoken.Contains(c) && b.enabled) Messages.Send(c, "OnDisable", null, false);
            foreach (var co in coroutines.Where(co => co.owner == c)) co.done = true;
        }
        internal static void Destroyed(Component c, bool wasActive)
        {
            if (c is MonoBehaviour b && awoken.Contains(c))
            {
                if (wasActive && b.enabled) Messages.Send(c, "OnDisable", null, false);
                Messages.Send(c, "OnDestroy", null, false);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            created.Remove(c); awoken.Remove(c); started.Remove(c);
            invokes.RemoveAll(i => i.owner == c);
            foreach (var co in coroutines.Where(co => co.owner == c)) co.done = true;
        }

        // ---- input ----
        public static void PressKey(string name) => Input.Press(name);
        public static void HoldKey(string name, bool held) => Input.Hold(name, held);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void TapAt(float x, float y) => Tap = new Vector2(x, y);

        public static void Quit()
        {
            BroadcastAll("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }
    }

    // Clones a GameObject hierarchy with its serialized fields, remapping references inside the clone, as Instantiate does.
    static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject CloneGameObject(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject root = null;
            Host.Build(() =>
            {
                root = Copy(original, null, map);
                root.name = original.name + "(Clone)";
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, src.GetType(), map);
            });
            return root;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) g.transform.SetParentRaw(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (!src.activeSelf) g.SetActive(false);
            foreach (var c in src.components.Skip(1).ToList())
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                Host.Created(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children.ToList()) Copy(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                {
                    bool engine = t.Assembly == typeof(Host).Assembly;
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!engine && (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0, engine));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engine)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 8) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1, engine), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth + 1, engine));
                return list;
            }
            // Dictionaries are deep-copied into the clone here, while Unity's serializer does not
            // serialize dictionaries, so a clone made by Instantiate keeps only the field's own
            // initial value.
            if (v is IDictionary d)
            {
                var dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) dict[e.Key] = CopyValue(e.Value, map, depth + 1, engine);
                return dict;
            }
            if ((t.IsSerializable || (engine && t.Assembly == typeof(Host).Assembly)) && !(v is Delegate))
            {
                object copy = Activator.CreateInstance(t, true);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (var f in b.GetFields(Flags))
                        if (!f.IsInitOnly && !f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1, engine));
                return copy;
            }
            // A field holding a plain class without Serializable ends up sharing the original's
            // object here, whereas Instantiate in Unity does not copy such a field and the clone
            // keeps its own initial value.
            return v;
        }
    }
}

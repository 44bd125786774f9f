// A stand-in for the Unity engine, not Unity: Host plays the engine's part for the example and the
// tests. It runs frames (Start, FixedUpdate at a fixed step, Update, coroutines, destroys, scene
// loads), sets input, sends contacts, makes prefabs and keeps what a player would hear or see leave.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly HashSet<string> shaders = new HashSet<string>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        internal static int frame, activeScene, pendingScene = -1;

        // What the game asked of the host: a quit, links to open, sounds started.
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();
        public static readonly List<AudioSource> played = new List<AudioSource>();

        // Destroys the scene and clears every piece of engine state; prefs start empty in a new file.
        public static void Reset()
        {
            try { DestroyScene(); } catch (Exception) { }
            scenes.Clear(); shaders.Clear();
            loading = false; frame = 0; activeScene = 0; pendingScene = -1;
            quitRequested = false; openedURLs.Clear(); played.Clear();
            Time.Reset(); Input.Reset(); Screen.Reset();
            PlayerPrefs.Open(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PlayerPrefs-" + Guid.NewGuid() + ".txt"));
        }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;
        public static void AddShader(string name) => shaders.Add(name);

        // A prefab is never run itself; its clones start active.
        public static GameObject Prefab(string name, params Type[] types)
        {
            var go = new GameObject(name) { prefab = true };
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && Input.held.Add(key)) Input.down.Add(key);
            if (!down) Input.held.Remove(key);
        }
        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;
        public static void SetMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);

        // Sends a contact message as the physics step does, with the fixed step as deltaTime.
        public static void Send(GameObject target, string message, object argument = null)
        {
            bool was = Time.inFixed;
            Time.inFixed = true;
            try { target.SendMessage(message, argument); } finally { Time.inFixed = was; }
        }

        public static IEnumerable<T> Find<T>() => objects.Where(o => o.Live).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (int i = 0, n = (int)Math.Round(seconds / dt); i < n; i++) Frame(dt);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            frame++;
            Time.realtime += dt;
            foreach (var source in Find<AudioSource>()) source.Advance(dt);
            foreach (var mb in Scripts()) Begin(mb);
            double target = Time.now + dt * Time.timeScale;
            // Fixed steps here catch up on all the elapsed scaled time with no cap, whereas Unity
            // limits a frame's simulated time by Time.maximumDeltaTime.
            while (Time.fixedNow + Time.fixedDeltaTime <= target + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                try { foreach (var mb in Scripts()) { Begin(mb); Call(mb, "FixedUpdate", null, true); } } finally { Time.inFixed = false; }
            }
            Time.now = target;
            Time.frameDelta = dt * Time.timeScale;
            foreach (var mb in Scripts()) { Begin(mb); Call(mb, "Update", null, true); }
            foreach (var c in coroutines.ToList())
            {
                if (c.steppedFrame == frame || !coroutines.Contains(c)) continue;
                if ((c.realtime ? Time.realtime : Time.now) >= c.until - 1e-6) Step(c);
            }
            Input.down.Clear();
            foreach (var d in destroyQueue.Where(d => d.due <= Time.now + 1e-6).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene >= 0) LoadScene();
        }

        static void LoadScene()
        {
            activeScene = pendingScene;
            pendingScene = -1;
            DestroyScene();
            // The new scene is built first; its Awake and OnEnable run once everything is wired.
            loading = true;
            try { scenes[activeScene](); } finally { loading = false; }
            foreach (var mb in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (mb.go.Live && !mb.awoken) Wake(mb);
        }

        // Destroys every object of the scene and forgets the prefabs too.
        static void DestroyScene()
        {
            foreach (var root in objects.Where(o => o.transform.parent == null && !o.IsPrefab).ToList()) DestroyNow(root);
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear();
        }

        // Start runs before a script's first FixedUpdate or Update, also for one enabled this frame.
        static void Begin(MonoBehaviour mb)
        {
            if (mb.started || !mb.isEnabled || !mb.go.Live || mb.destroyed) return;
            mb.started = true;
            Call(mb, "Start");
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.Live).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.awoken).ToList();

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.isEnabled && mb.go.Live && !mb.destroyed) Call(mb, "OnEnable");
        }

        // The object and its children, or only those of them that are active themselves.
        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly = true) =>
            new[] { go }.Concat(go.transform.children.Where(c => !activeOnly || c.gameObject.self).SelectMany(c => Tree(c.gameObject, activeOnly)));

        internal static void Activated(GameObject go)
        {
            foreach (var mb in Tree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!mb.awoken) Wake(mb);
                else if (mb.isEnabled && mb.go.Live) Call(mb, "OnEnable");
            }
        }

        // Deactivation disables the scripts and stops their coroutines.
        internal static void Deactivated(GameObject go)
        {
            var scripts = Tree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            coroutines.RemoveAll(c => scripts.Contains(c.owner));
            foreach (var mb in scripts)
                if (mb.awoken && mb.isEnabled) Call(mb, "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.Live) Deactivated(go);
                var all = Tree(go, false).ToList();
                foreach (var mb in all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                    if (mb.awoken) Call(mb, "OnDestroy");
                go.transform.parent?.children.Remove(go.transform);
                foreach (var o in all)
                {
                    o.destroyed = true;
                    foreach (var c in o.components) c.destroyed = true;
                    objects.Remove(o);
                }
                coroutines.RemoveAll(c => c.owner.go.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isEnabled && mb.go.Live) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                    coroutines.RemoveAll(r => r.owner == mb);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // Messages are found by name, public or private, as the engine finds them.
        internal static void Call(MonoBehaviour mb, string name, object argument = null, bool onlyIfLive = false)
        {
            if (onlyIfLive && (!mb.isEnabled || !mb.go.Live || mb.destroyed)) return;
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = mb.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            if (method == null) return;
            object result;
            try { result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { argument } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            // Any other yield, including a nested coroutine or WaitForFixedUpdate, resumes on the
            // next frame here; Unity waits for a yielded coroutine to finish and resumes
            // WaitForFixedUpdate after the physics step.
            c.until = c.routine.Current switch
            {
                WaitForSeconds w => Time.now + w.seconds,
                WaitForSecondsRealtime r => Time.realtime + r.seconds,
                _ => 0,
            };
        }

        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was = loading;
            loading = true;
            var root = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (placed) { root.transform.position = position; root.transform.rotation = rotation; }
            else if (parent == null) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            loading = was;
            if (!loading && root.Live) Activated(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.layer = source.layer;
            copy.self = source.self;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Copies what the engine serializes: scripts' public and [SerializeField] fields, and the
        // engine components' own state; references into the original point at the clone's parts.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Any public field is copied whatever its type, including types Unity never
                    // serializes, such as a Dictionary, which the clone then shares with the
                    // original.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Plain serializable class values are shared by reference with the original, while
            // Unity's Instantiate gives the clone its own copy of them.
            return value;
        }
    }
}

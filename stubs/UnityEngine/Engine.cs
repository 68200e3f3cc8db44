// Stand-in for the Unity engine's player loop (UnityEngine): frames, lifecycle messages, scenes, prefabs, Instantiate; and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Simulates the player loop on shared static lists. Register adds an object to all, or marks
    /// it a prefab part while a prefab builder runs. Frame advances scaled and real time by a fixed
    /// step, then runs Start, FixedUpdate with physics, due invokes, coroutines, Update and
    /// LateUpdate, and then carries out queued destroys and scene loads. Scripts get messages
    /// through Call, which finds methods by name and argument count with cached reflection. Refresh
    /// keeps a script's Awake, OnEnable and OnDisable in step with its object, but waits while a
    /// scene builder runs. Clone copies a hierarchy and remaps field references into the copy.
    /// </summary>
    internal static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        class Load
        {
            public string scene;
            public bool single;
            public AsyncOperation op;
        }

        internal static readonly List<GameObject> all = new List<GameObject>();   // scene objects, creation order
        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly Scene ddol = new Scene("DontDestroyOnLoad");
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Load> loads = new List<Load>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Scene building;      // the scene that new objects join while it is built
        static bool deferring;      // inside a scene builder: Awake/OnEnable wait until it returns
        static bool prefabMode;     // inside a prefab builder: new objects are prefab parts
        static int frameCount;
        static double fixedAcc;

        internal static void Register(GameObject go)
        {
            if (prefabMode)
            {
                go.prefab = true;
                return;
            }
            go.sceneRef = building ?? ActiveScene();
            all.Add(go);
        }

        internal static Scene ActiveScene()
        {
            if (scenes.Count == 0) scenes.Add(new Scene(""));
            return scenes[0];
        }

        // Components of live objects that are enabled (Behaviours, Colliders, Renderers), creation order.
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (var g in all.ToArray())
            {
                if (!g.activeInHierarchy || g.destroyed) continue;
                foreach (var c in g.components.ToArray())
                {
                    bool on = c is Behaviour b ? b.on : c is Collider col ? col.enabled : !(c is Renderer r) || r.enabled;
                    if (on && c is T t) yield return t;
                }
            }
        }

        // Calls method on every enabled script of go: with arg where it takes one parameter.
        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.on && !b.destroyed && !Call(b, method, arg)) Call(b, method);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, args), out m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        // Whether b has the method; exceptions are printed, as Unity's console shows them.
        static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = Find(b.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(b, args); }
            catch (Exception e) { Console.WriteLine(e is TargetInvocationException ? e.InnerException : e); }
            return true;
        }

        // Brings a script's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            var b = c as MonoBehaviour;
            if (b is null || deferring || b.destroyed || b.go.prefab) return;
            if (b.go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool want = b.on && b.go.activeInHierarchy && !b.destroyed;
            if (want == b.live) return;
            b.live = want;
            Call(b, want ? "OnEnable" : "OnDisable");
            if (!b.go.activeInHierarchy) StopAll(b);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var g in Tree(go).ToArray())
                foreach (var c in g.components.ToArray()) Refresh(c);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        static void RefreshAll()
        {
            foreach (var g in all.ToArray())
                foreach (var c in g.components.ToArray()) Refresh(c);
        }

        // One frame of 1/60 s.
        internal static void Frame()
        {
            frameCount++;
            Time.now += Time.FrameStep * Time.timeScale;
            Time.real += Time.FrameStep;
            foreach (var b in Scripts()) Start(b);
            fixedAcc += Time.FrameStep * Time.timeScale;
            while (fixedAcc >= Time.FixedStep - 1e-6)
            {
                fixedAcc -= Time.FixedStep;
                Time.inFixed = true;
                Pass("FixedUpdate");
                Physics.Step(Time.FixedStep);
                Time.inFixed = false;
            }
            foreach (var t in invokes.ToArray())
            {
                if (t.due > Time.now + 1e-6 || !invokes.Remove(t)) continue;
                if (!Call(t.target, t.method))
                    Console.WriteLine("Trying to Invoke method: {0}.{1} couldn't be called.", t.target.GetType().Name, t.method);
            }
            // Coroutines resume here before Update, whereas in Unity a coroutine that yielded null
            // or a wait resumes only after every Update has run in that frame.
            foreach (var c in coroutines.ToArray())
            {
                if (!c.owner.go.activeInHierarchy) Stop(c);
                if (c.done || c.frame == frameCount || Time.now < c.resumeAt - 1e-6 || (c.waitFor != null && !c.waitFor.done)) continue;
                Step(c);
            }
            Pass("Update");
            Pass("LateUpdate");
            FlushDestroys();
            FlushLoads();
            Input.down = Input.up = false;
        }

        static MonoBehaviour[] Scripts()
        {
            return Live<MonoBehaviour>().ToArray();
        }

        static void Start(MonoBehaviour b)
        {
            if (!b.live || b.started) return;
            b.started = true;
            Call(b, "Start");
        }

        static void Pass(string message)
        {
            foreach (var b in Scripts())
            {
                Start(b);
                if (b.live) Call(b, message);
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Scripts())
                if (b.live) Call(b, message, args);
        }

        // Runs a coroutine until its next yield: null waits a frame, WaitForSeconds scaled time,
        // a Coroutine its end; a yielded IEnumerator runs to its end before the outer one continues.
        internal static void Step(Coroutine c)
        {
            c.frame = frameCount;
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                var nested = top.Current as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                // Any other yielded value waits just one frame here, including an AsyncOperation,
                // whereas Unity holds the coroutine until that operation is done.
                var wait = top.Current as WaitForSeconds;
                c.resumeAt = wait != null ? Time.now + wait.seconds : 0;
                c.waitFor = top.Current as Coroutine;
                return;
            }
            Stop(c);
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void StopAll(MonoBehaviour b)
        {
            foreach (var c in coroutines.FindAll(c => c.owner == b)) Stop(c);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        // OnDisable and OnDestroy for the object, its components and children, then removal.
        static void DestroyNow(Object o)
        {
            // A Transform given to Destroy is silently ignored here, whereas Unity refuses it and
            // logs an error.
            if (o.destroyed || o is Transform) return;
            var go = o as GameObject;
            if (go is null)
            {
                var c = o as Component;
                if (!(c is null)) Kill(c);
                o.destroyed = true;
                return;
            }
            var tree = Tree(go).ToArray();
            foreach (var c in tree.SelectMany(g => g.components).ToArray()) Kill(c);
            foreach (var g in tree) g.destroyed = true;
            go.transform.parentT?.children.Remove(go.transform);
            all.RemoveAll(g => g.destroyed);
        }

        static void Kill(Component c)
        {
            var b = c as MonoBehaviour;
            if (!(b is null))
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
                invokes.RemoveAll(t => t.target == b);
                StopAll(b);
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        internal static bool Known(string scene)
        {
            if (builders.ContainsKey(scene)) return true;
            Debug.LogError(string.Format("Scene '{0}' couldn't be loaded because no builder is registered for it.", scene));
            return false;
        }

        internal static AsyncOperation Queue(string scene, bool single)
        {
            var load = new Load { scene = scene, single = single, op = new AsyncOperation() };
            loads.Add(load);
            return load.op;
        }

        // Pending loads take effect at the end of the frame: a single load first destroys every
        // scene object but the DontDestroyOnLoad ones.
        static void FlushLoads()
        {
            while (loads.Count > 0)
            {
                var load = loads[0];
                loads.RemoveAt(0);
                if (load.single)
                {
                    foreach (var g in all.Where(g => g.transform.parentT is null && g.sceneRef != ddol).ToArray()) DestroyNow(g);
                    foreach (var s in scenes) s.isLoaded = false;
                    scenes.Clear();
                }
                var scene = new Scene(load.scene);
                scenes.Add(scene);
                building = scene;
                deferring = true;
                try { builders[load.scene](); }
                catch (Exception e) { Console.WriteLine(e); }
                deferring = false;
                RefreshAll();
                building = null;
                load.op.isDone = true;
                FlushDestroys();
            }
        }

        // The prefab registered under path: built once, outside every scene.
        internal static GameObject Prefab(string path)
        {
            GameObject go;
            Func<GameObject> build;
            if (prefabs.TryGetValue(path, out go) || !prefabBuilders.TryGetValue(path, out build)) return go;
            bool outer = prefabMode;
            prefabMode = true;
            try { go = build(); }
            finally { prefabMode = outer; }
            return prefabs[path] = go;
        }

        // Copies the hierarchy, then the components' fields with references into it remapped, then
        // runs Awake/OnEnable on the copy.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            Refresh(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.active = src.active;
            Transform t = go.transform, st = src.transform;
            t.parentT = parent;
            parent?.children.Add(t);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = go;
            map[st] = t;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in st.children) CopyTree(child.gameObject, t, map, pairs);
            return go;
        }

        // Stand-in classes copy every field; game classes their public and [SerializeField] ones.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(flags))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (type.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (map.TryGetValue(value, out mapped)) return mapped;
            var ev = value as UnityEventBase;
            if (ev != null)
            {
                var copy = (UnityEventBase)Activator.CreateInstance(value.GetType(), true);
                // Every listener is copied here, including those added at run time with
                // AddListener, which Unity's Instantiate does not carry over to the copy.
                foreach (var d in ev.calls)
                    copy.calls.Add(d.Target != null && map.TryGetValue(d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
                return copy;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)value) copy.Add(Remap(x, map));
                return copy;
            }
            // Any other reference is shared by original and copy here, such as an instance of a
            // [Serializable] class, whereas Unity's Instantiate gives the copy its own instance.
            return value;
        }

        internal static void Reset()
        {
            foreach (var g in all.Where(g => g.transform.parentT is null).ToArray()) DestroyNow(g);
            all.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            builders.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            loads.Clear();
            building = null;
            deferring = prefabMode = false;
            frameCount = 0;
            fixedAcc = Time.now = Time.real = 0;
            Time.timeScale = 1;
            Input.held = Input.down = Input.up = false;
            Input.mousePosition = Vector3.zero;
            Physics.Reset();
        }
    }

    // What the host (example/, tests) uses to drive the engine.
    public static class Host
    {
        public static void RegisterScene(string name, Action build) { Engine.builders[name] = build; }
        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) { Engine.prefabBuilders[resourcesPath] = build; }
        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Engine.Frame();
        }

        // The button-down and button-up edges last until the end of the next frame.
        public static void SetMouse(bool down)
        {
            if (down != Input.held)
            {
                if (down) Input.down = true;
                else Input.up = true;
            }
            Input.held = down;
        }

        public static void SetMousePosition(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

        public static void SetScreen(int w, int h, float dpi)
        {
            Screen.width = w;
            Screen.height = h;
            Screen.dpi = dpi;
        }

        public static void Focus(bool focus) { Engine.Broadcast("OnApplicationFocus", focus); }
        public static void Quit() { Engine.Broadcast("OnApplicationQuit"); }

        // Destroys every object, forgets scenes and prefabs, and resets time and input.
        public static void Reset() { Engine.Reset(); }

        // The first active object, in creation order, named path or matching a "Parent/Child" path.
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            return Engine.all.FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, parts, parts.Length - 1));
        }

        static bool Matches(Transform t, string[] parts, int i)
        {
            return !(t is null) && t.gameObject.name == parts[i] && (i == 0 || Matches(t.parentT, parts, i - 1));
        }

        // Enabled components of type T on active objects, in creation order.
        public static IEnumerable<T> Live<T>() where T : Component { return Engine.Live<T>(); }

        public static string PathOf(GameObject go)
        {
            var p = go.transform.parentT;
            return p is null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }
    }
}

// Stand-in for the Unity engine's player loop: messages, coroutines, Invoke, Destroy, Instantiate
// and scene loading, run one frame at a time by the host (EngineHost: the example or a test).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's part, not Unity API: registering scene builders, pressing keys and stepping frames.</summary>
    public static class EngineHost
    {
        /// <summary>Registers what a scene holds; build indexes follow the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.sceneNames.Remove(name);
            Engine.sceneNames.Add(name);
            Engine.builders[name] = build;
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => Engine.pressed.Add(key);

        /// <summary>The app going to the background (true) or coming back.</summary>
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
            Engine.Broadcast("OnApplicationFocus", !paused);
        }

        /// <summary>Runs one frame of the given real duration.</summary>
        public static void Step(float seconds = 0.02f) => Engine.Frame(seconds);

        /// <summary>Forgets every object, timer, scene and saved preference: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (var go in Engine.roots.ToList()) Engine.DestroyNow(go);
            Engine.roots.Clear(); Engine.all.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear();
            Engine.pendingDestroy.Clear(); Engine.loads.Clear(); Engine.builders.Clear(); Engine.sceneNames.Clear();
            Engine.pressed.Clear(); Engine.down.Clear(); Engine.activeScene = "";
            Time.Reset();
            PlayerPrefs.DeleteAll();
        }
    }

    internal static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static string activeScene = "";
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // ---- messages ----
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            return m.Invoke(c, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
        }

        /// <summary>Sends a message; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return;
            try
            {
                if (Call(c, name, args) is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                // As Unity does, an exception in a script is logged and the frame goes on.
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.components.ToList())
                if (c is Behaviour b && b.enabled && b.awoken) Send(c, name, args);
        }

        /// <summary>Sends an application message to every enabled script on an active object.</summary>
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var go in ActiveObjects().ToList()) SendToObject(go, name, args);
        }

        internal static void Added(Component c)
        {
            all.Add(c);
            if (!building && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the hierarchy of an object whose state changed.</summary>
        internal static void ActivationChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now || building) return;
            Walk(go, now, true);
        }

        static void Walk(GameObject go, bool now, bool root = false)
        {
            if (!go.activeSelf && !root) return;
            foreach (var c in go.components.ToList())
            {
                if (now) Wake(c);
                else
                {
                    if (c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
                    if (c is MonoBehaviour mb) StopCoroutines(x => x.owner == mb);
                }
            }
            foreach (var child in go.transform.children.ToList()) Walk(child.gameObject, now);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToList()) Gather(r, list);
            return list;
        }
        static void Gather(GameObject go, List<GameObject> list)
        {
            if (go.destroyed || !go.activeSelf) return;
            list.Add(go);
            foreach (var c in go.transform.children) Gather(c.gameObject, list);
        }
        internal static IEnumerable<Component> ActiveComponents() =>
            ActiveObjects().SelectMany(g => g.components).Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled));

        static List<MonoBehaviour> Running() =>
            all.OfType<MonoBehaviour>().Where(m => !m.destroyed && m.awoken && m.enabled && m.gameObject.activeInHierarchy).ToList();

        // ---- the frame ----
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        internal static void Frame(float seconds)
        {
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            Time.Advance(seconds);

            StartNew();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame with the frame's scaled delta, whereas
                // Unity runs it on a fixed timestep zero or more times a frame. At timeScale 0,
                // both it and the physics step are skipped entirely.
                foreach (var m in Running()) Send(m, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            StartNew();
            foreach (var m in Running()) if (started.Contains(m)) Send(m, "Update");
            RunCoroutines(false);
            foreach (var t in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(t);
                if (t.owner) Send(t.owner, t.method);
            }
            foreach (var m in Running()) if (started.Contains(m)) Send(m, "LateUpdate");
            // As in Unity, destroys are done before rendering, so before the end-of-frame waits.
            foreach (var d in pendingDestroy.Where(p => p.at <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            RunCoroutines(true);
            LoadPending();
            all.RemoveAll(c => c.destroyed);
            started.RemoveWhere(m => m.destroyed);
        }

        /// <summary>Start for scripts woken since the last pass: before the frame's physics, and again for those made during it.</summary>
        static void StartNew()
        {
            foreach (var m in Running())
                if (started.Add(m)) Send(m, "Start");
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.Where(x => which(x)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = current;
                co.frame = Time.frameCount;
                co.time = Time.time;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                if ((co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = co.wait switch
                {
                    WaitForSeconds w => Time.time >= co.time + w.seconds,
                    WaitForEndOfFrame _ => true,
                    AsyncOperation a => a.isDone,
                    Coroutine c => c.done,
                    _ => co.frame < Time.frameCount,
                };
                if (ready) Advance(co);
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj, bool disabled = false)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                // As in Unity, the whole hierarchy gets OnDisable before any part of it is destroyed.
                if (!disabled && go.activeInHierarchy) Walk(go, false);
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject, true);
                foreach (var c in go.components.ToList()) DestroyComponent(c, false);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active && c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            invokes.RemoveAll(i => i.owner == c);
            StopCoroutines(x => x.owner == c);
        }

        // ---- instantiate ----
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            var copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            building = wasBuilding;
            if (!building && copy.activeInHierarchy) Walk(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag; copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            for (int i = 0; i < source.components.Count; i++)
            {
                var c = source.components[i];
                if (c.destroyed) continue;
                map[c] = i == 0 ? (c is RectTransform ? copy.AddComponent(c.GetType()) : copy.transform) : copy.AddComponent(c.GetType());
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static bool Serialized(FieldInfo f, bool engineType) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Namespace != null;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engineType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in list) l.Add(CopyValue(x, map));
                    return l;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute)) || type.Namespace == "UnityEngine") return v;
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, Serialized(f, false) ? CopyValue(f.GetValue(v), map) : f.GetValue(v));
            return copy;
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { scene = name, async = async };
            loads.Add(op);
            return op;
        }

        static void LoadPending()
        {
            foreach (var op in loads.ToList())
            {
                // Async progress here counts frames, not real loading. It reaches 0.3, 0.6 and 0.9
                // on the first three passes, and the scene loads on the fourth.
                if (op.async && op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                if (!op.allowSceneActivation) break; // a held load stalls the loads queued after it
                loads.Remove(op);
                Load(op.scene);
                op.progress = 1f;
                op.isDone = true;
                break;
            }
        }

        static void Load(string name)
        {
            foreach (var go in roots.Where(r => !r.kept).ToList()) DestroyNow(go);
            pendingDestroy.RemoveAll(p => !p.obj);
            activeScene = name;
            var before = new HashSet<GameObject>(roots);
            building = true;
            try { builders[name](); }
            finally { building = false; }
            foreach (var go in roots.Where(r => !before.Contains(r)).ToList())
                if (go.activeInHierarchy) Walk(go, true);
        }

        internal static Scene ActiveScene() => new Scene(activeScene, sceneNames.IndexOf(activeScene));
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float time;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool async;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Never read in this stub. In Unity, setting it fixes each frame's time step to
        /// 1/captureFramerate.
        /// </summary>
        public static int captureFramerate;
        internal static void Advance(float seconds)
        {
            frameCount++;
            // realtimeSinceStartup is the sum of the requested step lengths, not a clock reading
            // as in Unity.
            realtimeSinceStartup += seconds;
            // No upper clamp is applied here, unlike Unity's maximumDeltaTime, so a long step
            // gives an equally long deltaTime.
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; time = deltaTime = 0; captureFramerate = 0; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.ActiveScene();
        public static void LoadScene(string name) => Engine.RequestLoad(name, false);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.RequestLoad(name, true);
    }
}

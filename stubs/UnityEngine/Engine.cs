// Stand-in for the engine player (UnityEngine): the scene, the frame loop with its script messages,
// coroutines, timers, trigger overlaps, destruction at the end of the frame and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer { public string method; public float at, repeat; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> laterDestroys = new List<KeyValuePair<float, Object>>();
        static readonly HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static float fixedClock;
        internal static bool inFixedStep;
        internal static readonly List<Event> guiEvents = new List<Event>();
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;

        /// <summary>Builds the named scene after the old one is cleared (set by the host).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested;

        /// <summary>Every object of the scene, depth first, prefab assets left out.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToList()) Walk(r.transform, list);
            return list;
        }
        static void Walk(Transform t, List<GameObject> list)
        {
            if (t.destroyed || t.gameObject.asset) return;
            list.Add(t.gameObject);
            foreach (var c in t.children.ToList()) Walk(c, list);
        }

        /// <summary>Takes an object out of the scene, as a prefab asset that Resources.Load returns.</summary>
        public static void MakeAsset(GameObject go) { go.asset = true; }

        public static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(x => x != null);
            return types[name] = t;
        }

        // ---- calling scripts -------------------------------------------------------------------------

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        static MethodInfo Method(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m)) methods[key] = m = Method(type, name, 1);
            return m;
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= args).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) return m;
            }
            return null;
        }

        internal static bool Has(MonoBehaviour b, string name) { return Method(b.GetType(), name) != null; }

        internal static object Invoke(MonoBehaviour b, string name, object value)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return null;
            return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>Runs a script method as the engine does: an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            try
            {
                var r = Invoke(b, name, value) as IEnumerator;
                if (r != null) Start(b, r, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
        }

        static void LogException(Exception e)
        {
            var frame = e.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains("UnityEngine.") && !l.Contains("System.")) ?? "";
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + frame.Trim());
        }

        internal static void Awake(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled) Call(b, "OnEnable");
        }
        internal static void Enabled(GameObject go)
        {
            foreach (var g in Subtree(go).Where(g => g.activeInHierarchy))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.awoken) Awake(b); else if (b.enabled) Call(b, "OnEnable");
        }
        internal static void Disabled(GameObject go)
        {
            // Deactivation only stops coroutines here, while Unity also sends OnDisable to each
            // enabled script.
            foreach (var g in Subtree(go))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) b.StopAllCoroutines();
        }
        static List<GameObject> Subtree(GameObject go) { var l = new List<GameObject>(); Walk(go.transform, l); return l; }

        // ---- coroutines ------------------------------------------------------------------------------

        internal static Coroutine Start(MonoBehaviour b, IEnumerator routine, string method)
        {
            var c = new Coroutine { method = method };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            b.coroutines.Add(c);
            Step(b, c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn is WaitForSeconds) return Time.time >= c.resumeAt;
            if (c.waitingOn is Coroutine) return ((Coroutine)c.waitingOn).done;
            return true;
        }

        static void Step(MonoBehaviour b, Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0 && !c.stopped)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                    c.waitingOn = y;
                    if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                    return;
                }
            }
            catch (Exception e) { LogException(e); c.stack.Clear(); }
            if (!c.stopped) c.done = true;
            b.coroutines.Remove(c);
        }

        // ---- the frame -------------------------------------------------------------------------------

        static List<MonoBehaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && b.enabled).ToList();
        }
        static void Each(string message, bool startedOnly = true)
        {
            foreach (var b in Live())
                if ((b.started || !startedOnly) && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && Has(b, message))
                    Call(b, message);
        }

        /// <summary>Sends a message with its argument to every live script, as the player does on pause and focus.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (var b in Live()) if (Has(b, message)) Call(b, message, value);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            foreach (var b in Live().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }

            fixedClock += Time.frameTime * Time.timeScale;
            while (fixedClock >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedClock -= Time.fixedDeltaTime;
                inFixedStep = true;
                Each("FixedUpdate");
                Triggers();
                inFixedStep = false;
            }

            Input.BeginFrame();
            Each("Update");
            foreach (var b in Live())
            {
                foreach (var c in b.coroutines.ToList())
                    if (!c.stopped && b.coroutines.Contains(c) && Ready(c)) Step(b, c);
                foreach (var t in b.timers.ToList())
                    if (Time.time >= t.at && b.timers.Contains(t))
                    {
                        if (t.repeat < 0) b.timers.Remove(t); else t.at += Math.Max(t.repeat, 0.001f);
                        Call(b, t.method);
                    }
            }
            Each("LateUpdate");

            foreach (var e in guiEvents.ToList()) { Event.current = e; Each("OnGUI", false); }
            guiEvents.Clear();
            Event.current = null;

            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var d in laterDestroys.Where(d => Time.time >= d.Key).ToList()) { laterDestroys.Remove(d); destroyQueue.Add(d.Value); }
            foreach (var o in destroyQueue.ToList()) Kill(o);
            destroyQueue.Clear();

            Time.time += Time.frameTime * Time.timeScale;
            Time.unscaledTime += Time.frameTime;
            Time.frameCount++;

            if (pendingAsync != null)
            {
                // Loading advances by a fixed 0.3 of progress per frame, capped at 0.9, rather
                // than by the real loading work as in Unity; the scene switches at the end of the
                // frame once activation is allowed.
                pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + 0.3f);
                if (pendingAsync.progress >= 0.9f && pendingAsync.allowSceneActivation) { pendingAsync.isDone = true; pendingScene = pendingAsync.scene; }
            }
            if (pendingScene != null) LoadNow();
        }

        static void LoadNow()
        {
            string scene = pendingScene;
            pendingScene = null; pendingAsync = null;
            foreach (var r in roots.ToList()) if (!r.keep && !r.asset) Kill(r);
            overlaps.Clear();
            Application.loadedLevelName = scene;
            Console.WriteLine("scene " + scene);
            if (SceneBuilder != null) SceneBuilder(scene);
        }

        internal static void DestroyLater(Object o, float t) { laterDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go != null)
            {
                // Marks objects destroyed without sending OnDisable or OnDestroy, both of which
                // Unity sends when it destroys a script's object.
                foreach (var g in Subtree(go)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go);
                return;
            }
            var comp = (Component)o;
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
        }

        // ---- triggers --------------------------------------------------------------------------------

        static void Triggers()
        {
            // Only OnTriggerEnter is sent, when the bounds of two enabled colliders start to
            // overlap; Unity also sends OnTriggerStay and OnTriggerExit and needs a trigger
            // collider and a rigidbody, neither of which is checked here.
            var colliders = SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.collider).Where(c => c && c.enabled).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (var me in colliders)
            {
                var handlers = me.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled && Has(b, "OnTriggerEnter")).ToList();
                if (handlers.Count == 0) continue;
                Bounds mine = me.bounds;
                foreach (var other in colliders)
                {
                    if (other == me || !other || !other.enabled || !me || !other.gameObject.activeInHierarchy || !other.bounds.Intersects(mine)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(me, other);
                    now.Add(pair);
                    if (overlaps.Contains(pair)) continue;
                    foreach (var b in handlers) if (b && b.enabled) Call(b, "OnTriggerEnter", other);
                }
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        // ---- Instantiate -----------------------------------------------------------------------------

        internal static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                CopyFields(c, n);
            }
            foreach (var child in src.transform.children.Where(c => !c.destroyed))
            {
                var cc = Copy(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && (all || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        static void CopyFields(Component from, Component to)
        {
            var b = from as Behaviour;
            if (b != null) ((Behaviour)to).enabled = b.enabled;
            foreach (var f in Fields(from.GetType(), from.CopiesAllFields))
            {
                object v = f.GetValue(from);
                // Copies only nulls, value types, strings, engine objects and arrays (cloned one
                // level deep); Unity's Instantiate also duplicates serialized lists and
                // serializable class fields, which keep the values the new component was
                // constructed with here.
                if (v == null || f.FieldType.IsValueType || v is string || v is Object || v is Array) f.SetValue(to, v is Array ? ((Array)v).Clone() : v);
            }
        }

        internal static void FixReferences(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                var c = pair.Value as Component;
                if (c == null || c is Transform) continue;
                foreach (var f in Fields(c.GetType(), true))
                {
                    object v = f.GetValue(c);
                    Object mapped;
                    if (v is Object && map.TryGetValue((Object)v, out mapped)) f.SetValue(c, mapped);
                    var arr = v as Object[];
                    if (arr != null) for (int i = 0; i < arr.Length; i++) if (arr[i] != null && map.TryGetValue(arr[i], out mapped)) arr[i] = mapped;
                }
            }
        }

        /// <summary>Clears the whole scene and the clocks, as a new player start does.</summary>
        public static void Reset()
        {
            roots.Clear(); destroyQueue.Clear(); laterDestroys.Clear(); overlaps.Clear(); guiEvents.Clear();
            pendingScene = null; pendingAsync = null; QuitRequested = false; fixedClock = 0;
            Time.time = 0; Time.unscaledTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            Input.Reset();
            Resources.Clear();
            // Fixes the random sequence at seed 7 for each run, while Unity seeds its generator
            // differently on each start.
            Random.seed = 7;
        }
    }
}

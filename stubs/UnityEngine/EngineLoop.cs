// Stand-in for the Unity engine's player loop, on a simulated clock: lifecycle messages (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause), Invoke and
// coroutines by name, delayed Destroy, and the physics step. EngineLoop is the one public entry for a
// host or a test: it runs frames and feeds the user's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// This stub advances the value by exactly FrameTime per frame and by the seconds given to
        /// Background, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        static float scale = 1f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
    }

    public static class EngineLoop
    {
        /// <summary>Length of one simulated frame in seconds.</summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour>[] phaseLists = { new List<MonoBehaviour>(), new List<MonoBehaviour>(), new List<MonoBehaviour>() };
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), Action<MonoBehaviour>> calls = new Dictionary<(Type, string), Action<MonoBehaviour>>();
        static readonly List<WWW> requests = new List<WWW>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static float fixedAccumulator;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
            public bool cancelled;
        }

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Queues a touch event for the next frame; a held finger reports Stationary until it ends.</summary>
        public static void Touch(int fingerId, TouchPhase phase, float x, float y) { Input.Queue(fingerId, phase, new Vector2(x, y)); }

        /// <summary>Presses a key for the next frame.</summary>
        public static void Key(KeyCode key) { Input.QueueKey(key); }

        /// <summary>The application goes to the background for that long and comes back.</summary>
        public static void Background(float seconds)
        {
            Broadcast("OnApplicationPause", true);
            Time.realtimeSinceStartup += seconds;
            Broadcast("OnApplicationPause", false);
        }

        /// <summary>Destroys every object and restarts the clock, as a new run of the program would.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            foreach (List<MonoBehaviour> list in phaseLists) list.Clear();
            unstarted.Clear();
            colliders.Clear();
            bodies.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            requests.Clear();
            Physics.Clear();
            Input.Clear();
            Time.time = Time.fixedTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.frameCount = 0;
            fixedAccumulator = 0f;
            Screen.SetResolution(1280, 720, true);
            QualitySettings.SetQualityLevel(0, true);
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
        }

        static void Step()
        {
            foreach (WWW w in requests.ToArray()) w.Wait();
            requests.Clear();

            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Input.BeginFrame();

            float scaled = FrameTime * Time.timeScale;
            fixedAccumulator += scaled;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                float frameClock = Time.time;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                CallAll(0);
                Physics.Step(Time.fixedDeltaTime);
                Time.time = frameClock;
            }

            Time.time += scaled;
            Time.deltaTime = scaled;
            RunStarts();
            CallAll(1);
            RunInvokes();
            RunCoroutines();
            RunStarts();
            CallAll(2);
            RunDestroys();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            foreach (List<MonoBehaviour> list in phaseLists) list.RemoveAll(b => b.destroyed);
            unstarted.RemoveAll(b => b.destroyed || b.started);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        // ---- registry and lifecycle

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> active = new List<Collider>();
            foreach (Collider c in colliders) if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy) active.Add(c);
            return active;
        }

        internal static List<Rigidbody> ActiveBodies()
        {
            List<Rigidbody> active = new List<Rigidbody>();
            foreach (Rigidbody rb in bodies) if (!rb.destroyed && rb.gameObject.activeInHierarchy) active.Add(rb);
            return active;
        }

        /// <summary>Counts changes of parents and of bodies, so colliders know when to look up their rigidbody again.</summary>
        internal static int HierarchyVersion;

        internal static void Added(Component c)
        {
            if (c is Rigidbody) HierarchyVersion++;
            if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
            else if (c is MonoBehaviour mb) Added(mb);
        }

        static void Added(MonoBehaviour mb)
        {
            mb.calls = Calls.For(mb.GetType());
            behaviours.Add(mb);
            unstarted.Add(mb);
            for (int i = 0; i < phaseLists.Length; i++) if (mb.calls.phases[i] != null) phaseLists[i].Add(mb);
            if (!mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go, bool active)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectActive(go.transform, subtree);
            foreach (GameObject g in subtree) g.inHierarchy = active;
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (active)
                    {
                        if (!g.activeInHierarchy) continue;
                        if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                        if (mb.enabled && g.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
                    }
                    else
                    {
                        if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
                        foreach (Coroutine co in mb.coroutines) co.done = true;
                    }
                }
            }
        }

        static void CollectActive(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) if (child.gameObject.active) CollectActive(child, into);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in unstarted.ToArray())
            {
                if (mb.started || !mb.awoken || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                MethodInfo start = Messages.Find(mb.GetType(), "Start", 0);
                if (start == null) continue;
                if (typeof(IEnumerator).IsAssignableFrom(start.ReturnType)) StartCoroutine(mb, (IEnumerator)start.Invoke(mb, null), "Start");
                else Send(mb, "Start");
            }
        }

        static void CallAll(int phase)
        {
            foreach (MonoBehaviour mb in phaseLists[phase].ToArray())
            {
                Action<MonoBehaviour> call = mb.calls.phases[phase];
                if (mb.destroyed || !mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                try { call(mb); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>A class's FixedUpdate, Update and LateUpdate, looked up once.</summary>
        internal sealed class Calls
        {
            static readonly Dictionary<Type, Calls> byType = new Dictionary<Type, Calls>();
            internal readonly Action<MonoBehaviour>[] phases;

            Calls(Type type) { phases = new[] { Compile(type, "FixedUpdate"), Compile(type, "Update"), Compile(type, "LateUpdate") }; }

            internal static Calls For(Type type)
            {
                if (!byType.TryGetValue(type, out Calls calls)) byType[type] = calls = new Calls(type);
                return calls;
            }
        }

        /// <summary>Calls a parameterless message on one behaviour if its class declares it.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            Action<MonoBehaviour> call = Compile(mb.GetType(), message);
            if (call == null) return;
            try { call(mb); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static Action<MonoBehaviour> Compile(Type type, string message)
        {
            if (calls.TryGetValue((type, message), out Action<MonoBehaviour> call)) return call;
            MethodInfo m = Messages.Find(type, message, 0);
            if (m != null)
            {
                ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
                call = Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(p, m.DeclaringType), m), p).Compile();
            }
            calls[(type, message)] = call;
            return call;
        }

        internal static void SendTrigger(GameObject go, string message, Collider other)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = Messages.Find(mb.GetType(), message, 1);
                if (m != null && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider))) Messages.Call(mb, m, new object[] { other });
                else Send(mb, message);
            }
        }

        static void Broadcast(string message, bool value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                MethodInfo m = Messages.Find(mb.GetType(), message, 1);
                if (m != null) Messages.Call(mb, m, new object[] { value });
                else Send(mb, message);
            }
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i =>
            {
                bool match = i.target == (object)target && (method == null || i.method == method);
                if (match) i.cancelled = true;
                return match;
            });
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => i.target == (object)target && i.method == method);
        }

        static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
            foreach (Invocation inv in due)
            {
                if (inv.cancelled) continue;
                if (inv.target.destroyed) { inv.cancelled = true; invokes.Remove(inv); continue; }
                MethodInfo m = Messages.Find(inv.target.GetType(), inv.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    inv.cancelled = true;
                    invokes.Remove(inv);
                    continue;
                }
                if (inv.repeat > 0f) { while (inv.due <= Time.time) inv.due += inv.repeat; }
                else if (inv.repeat == 0f) inv.due = Time.time + FrameTime * Time.timeScale;
                else { inv.cancelled = true; invokes.Remove(inv); }
                Messages.Call(inv.target, m, null);
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { routine = routine, methodName = methodName };
            owner.coroutines.RemoveAll(c => c.done);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Advance(co, owner);
            return co;
        }

        static readonly Dictionary<Coroutine, MonoBehaviour> owners = new Dictionary<Coroutine, MonoBehaviour>();

        static void Advance(Coroutine co, MonoBehaviour owner)
        {
            owners[co] = owner;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { Finish(co); return; }
            object current = co.routine.Current;
            co.waitFor = current;
            co.resumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds wait) co.waitFor = Time.time + wait.seconds;
            else if (current is IEnumerator nested && !(current is Coroutine)) co.waitFor = StartCoroutine(owner, nested, null);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            owners.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case null: return Time.frameCount >= co.resumeFrame;
                case float until: return Time.time >= until;
                case Coroutine inner: return inner.done;
                case WWW w: return w.isDone;
                // Any other yield instruction, such as WaitForEndOfFrame or WaitForFixedUpdate,
                // resumes on the next frame in this stub. Unity resumes WaitForEndOfFrame at the
                // end of the same frame and WaitForFixedUpdate after the next physics step.
                default: return Time.frameCount >= co.resumeFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!owners.TryGetValue(co, out MonoBehaviour owner)) continue;
                if (co.done || owner.destroyed || !owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co)) Advance(co, owner);
            }
        }

        // ---- Destroy

        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((obj, t <= 0f ? float.MinValue : Time.time + t)); }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.due > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                CollectAll(go.transform, all);
                bool wasActive = go.activeInHierarchy;
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (!(c is MonoBehaviour mb) || !mb.awoken) continue;
                        if (wasActive && g.activeInHierarchy && mb.enabled) Send(mb, "OnDisable");
                        Send(mb, "OnDestroy");
                    }
                }
                if (go.transform.parent != null) go.transform.parent.DetachChild(go.transform);
                go.transform.ClearParent();
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                HierarchyVersion++;
            }
        }

        static void CollectAll(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) CollectAll(child, into);
        }

        internal static void Pending(WWW w) { requests.Add(w); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<int, Queue<Touch>> queued = new Dictionary<int, Queue<Touch>>();
        static readonly Dictionary<int, Vector2> held = new Dictionary<int, Vector2>();
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0];

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// GetKey is true only on the one frame a queued key is down in this stub, the same as
        /// GetKeyDown. Unity's GetKey stays true on every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// The three mouse-button queries always return false in this stub, even while a touch is
        /// queued. Unity reports the real button state.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        internal static void Queue(int finger, TouchPhase phase, Vector2 position)
        {
            if (!queued.TryGetValue(finger, out Queue<Touch> q)) queued[finger] = q = new Queue<Touch>();
            q.Enqueue(new Touch { fingerId = finger, phase = phase, position = position });
        }

        internal static void QueueKey(KeyCode key) { queuedKeys.Add(key); }

        internal static void BeginFrame()
        {
            up = down;
            down = new HashSet<KeyCode>(queuedKeys);
            queuedKeys.Clear();

            List<Touch> frame = new List<Touch>();
            List<int> fingers = new List<int>(held.Keys);
            foreach (int f in queued.Keys) if (!fingers.Contains(f)) fingers.Add(f);
            fingers.Sort();
            foreach (int f in fingers)
            {
                if (queued.TryGetValue(f, out Queue<Touch> q) && q.Count > 0)
                {
                    Touch t = q.Dequeue();
                    frame.Add(t);
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) held.Remove(f);
                    else held[f] = t.position;
                    mousePosition = t.position;
                }
                else if (held.TryGetValue(f, out Vector2 p)) frame.Add(new Touch { fingerId = f, phase = TouchPhase.Stationary, position = p });
            }
            current = frame.ToArray();
        }

        internal static void Clear()
        {
            queued.Clear();
            held.Clear();
            queuedKeys.Clear();
            down.Clear();
            up.Clear();
            current = new Touch[0];
        }
    }
}

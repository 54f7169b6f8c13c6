// Stand-in for Unity's player loop: the live objects, the life cycle by reflection, coroutines,
// invokes, destruction at the end of the frame and a simulated clock (one frame is 1/60 s).
// The host (the player program or a test) drives it with Reset, Step and Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<(float at, Action action)> later = new List<(float, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int waking;
        internal static bool buildingAsset;
        internal static float levelLoadTime;
        static float fixedClock;

        /// <summary>Exceptions the scripts threw; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Where the lines the game prints (logs, URLs opened, scene loads) go; the player sets the console.</summary>
        public static TextWriter Out;

        /// <summary>A fresh engine: no objects, time 0, PlayerPrefs read again from the data folder.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); later.Clear(); Exceptions.Clear();
            Time.time = Time.unscaledTime = 0; Time.frameCount = 0; Time.timeScale = 1; fixedClock = 0; levelLoadTime = 0;
            Application.dataFolder = dataPath;
            Application.quitRequested = false;
            PlayerPrefs.Load();
            Resources.Forget();
            Input.Clear();
            SceneManagement.SceneManager.ResetScenes();
            AudioLog.Played.Clear();
            AndroidJavaObject.lastCall = null;
        }

        public static void Print(string line) => Out?.WriteLine(line);

        /// <summary>Runs an action on the frame when that much unscaled time has passed, as a plug-in's own thread would call back.</summary>
        public static void After(float seconds, Action action) => later.Add((Time.unscaledTime + seconds, action));

        static void RunLater()
        {
            foreach (var l in later.Where(l => l.at <= Time.unscaledTime).ToArray())
            {
                later.Remove(l);
                try { l.action(); }
                catch (Exception e) { Fail(e); }
            }
        }

        internal static void Fail(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.asset).ToArray();

        /// <summary>Builds an object tree that is an asset (a prefab): never woken, found or updated.</summary>
        public static T Asset<T>(Func<T> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return build(); }
            finally { buildingAsset = was; }
        }

        /// <summary>Holds back Awake and OnEnable while a layout is built; Wake runs them after.</summary>
        public static void Hold(Action build)
        {
            waking++;
            try { build(); }
            finally { waking--; }
        }

        // Awake and OnEnable for what has become active, OnDisable for what has not.
        internal static void Wake(GameObject go)
        {
            if (waking > 0 || go.asset || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.destroyed || go.destroyed) return;
                bool on = active && b.enabled;
                if (on && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
                else if (!on && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            }
            if (!active) StopCoroutines(null, c => c.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void WakeAll()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null)) Wake(go);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        // A message method takes the argument given, or none.
        static MethodInfo Method(MonoBehaviour b, string name, object[] args) =>
            Find(b.GetType(), name, args.Length) ?? (args.Length == 1 ? Find(b.GetType(), name, 0) : null);

        internal static object Invoke(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = Method(b, name, args);
            return m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>Calls a message method by name if the script has one; a returned IEnumerator runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string name, object[] args = null)
        {
            args ??= new object[0];
            MethodInfo m = Method(b, name, args);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e) StartCoroutine(b, e, name);
            }
            catch (Exception e) { Fail(e); }
            return true;
        }


        static IEnumerable<MonoBehaviour> Running() =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.onEnabled && !b.destroyed).ToArray();

        static void Message(string name)
        {
            foreach (MonoBehaviour b in Running())
                if (b.onEnabled && !b.destroyed && b.started) Call(b, name);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.frameCount++;
            // Each Step adds exactly FrameLength, scaled by timeScale for Time.time, whatever real
            // time has passed, where Unity advances time by the measured length of the frame; with
            // timeScale 0.5, time gains 1/120 s a frame while unscaledTime gains 1/60 s.
            Time.unscaledTime += FrameLength;
            Time.time += FrameLength * Time.timeScale;
            Input.BeginFrame();
            foreach (MonoBehaviour b in Running())
                if (!b.started && b.onEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
            fixedClock += FrameLength * Time.timeScale;
            while (fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                Message("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Resume(c => c.waitingFor is WaitForFixedUpdate);
            }
            Physics.MouseEvents();
            Message("Update");
            RunInvokes();
            RunLater();
            Resume(c => !(c.waitingFor is WaitForEndOfFrame || c.waitingFor is WaitForFixedUpdate) && c.frame < Time.frameCount);
            Message("LateUpdate");
            // OnGUI runs once a frame here, after LateUpdate, where Unity calls it once for each
            // GUI event, so at least for layout and for repaint each frame.
            Message("OnGUI");
            Resume(c => c.waitingFor is WaitForEndOfFrame);
            float now = Time.time;
            foreach (var d in doomed.Where(d => d.at <= now).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            SceneManagement.SceneManager.EndOfFrame();
            Input.EndFrame();
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        /// <summary>Runs frames for that much simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameLength));
            for (int i = 0; i < frames; i++) Step();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => (owner == null || c.owner == owner) && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (ready(c) && Ready(c)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(e); more = false; c.stack.Clear(); }
                if (c.done) return;
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                if (y is CustomYieldInstruction cy && !cy.keepWaiting) continue;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) => invokes.Add((b, method, Time.time + time, repeat));
        internal static void CancelInvokes(MonoBehaviour b, string method) => invokes.RemoveAll(i => i.owner == b && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour b, string method) => invokes.Any(i => i.owner == b && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                if (i.repeat >= 0) invokes.Add((i.owner, i.method, i.at + Math.Max(i.repeat, FrameLength), i.repeat));
                if (i.owner.isActiveAndEnabled) Call(i.owner, i.method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            if (!doomed.Any(d => ReferenceEquals(d.obj, obj))) doomed.Add((obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                    foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                    go.destroyed = true;
                    go.transform.destroyed = true;
                    go.transform.parent?.children.Remove(go.transform);
                    objects.Remove(go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform || c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                StopCoroutines(b, x => true);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Running()) Call(b, message, args);
        }
    }
}

// Stand-in for the Unity engine's player loop: the host steps frames; each frame runs the posted
// main-thread work, Start, Invoke timers, Update, coroutines, LateUpdate, end-of-frame coroutines
// and the deferred Destroy calls, calling Awake/OnEnable/OnDisable/OnDestroy as objects are added,
// activated, enabled and destroyed, the way Unity calls them on MonoBehaviours.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private class CallState
        {
            public bool Awoken;
            public bool Started;
            public bool Enabled;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Invocation> Invocations = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();
        private static readonly ConditionalWeakTable<Component, CallState> States = new ConditionalWeakTable<Component, CallState>();
        private static readonly Dictionary<(Type, string), MethodInfo> Callbacks = new Dictionary<(Type, string), MethodInfo>();
        private static bool _endOfFrame;

        /// <summary>Exceptions thrown by scripts (Unity logs them and goes on); a host or test reads them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        private static bool _editing;

        /// <summary>
        /// While set, objects are built as in the editor: active, but no Awake or OnEnable runs.
        /// Clearing it wakes every active object, as loading a saved scene does.
        /// </summary>
        public static bool Editing
        {
            get { return _editing; }
            set
            {
                _editing = value;
                if (!value)
                {
                    foreach (var go in GameObjects.Where(g => g.transform.parent == null).ToList()) Activate(go.transform);
                }
            }
        }

        /// <summary>
        /// Host: turns a built object into a prefab asset: it leaves the scene (no callbacks, not
        /// found by searches) and only its Instantiate copies live.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) GameObjects.Remove(t.gameObject);
        }

        /// <summary>Queues work to run on the main thread at the start of the next frame; thread-safe.</summary>
        public static void Post(Action action)
        {
            Posted.Enqueue(action);
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            for (int n = Posted.Count; n > 0 && Posted.TryDequeue(out var action); n--) Run(action);

            foreach (var b in LiveBehaviours())
            {
                var state = StateOf(b);
                if (state.Started || !state.Enabled) continue;
                state.Started = true;
                var start = FindCallback(b.GetType(), "Start");
                if (start == null) continue;
                var result = Invoke(b, start, null);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }

            // FixedUpdate is never called on any behaviour in this loop. Unity calls it on its
            // fixed timestep, zero or more times per frame, before Update.
            foreach (var b in LiveBehaviours())
            {
                var state = StateOf(b);
                if (state.Enabled && state.Started) CallIfExists(b, "Update");
            }

            RunInvocations();
            ResumeCoroutines(false);

            foreach (var b in LiveBehaviours())
            {
                var state = StateOf(b);
                if (state.Enabled && state.Started) CallIfExists(b, "LateUpdate");
            }

            Canvas.ForceUpdateCanvases();
            _endOfFrame = true;
            ResumeCoroutines(true);
            _endOfFrame = false;
            RunDestroys();
        }

        /// <summary>Tells every active script that the application was paused or resumed.</summary>
        public static void SetPaused(bool paused)
        {
            foreach (var b in LiveBehaviours())
            {
                if (!StateOf(b).Enabled) continue;
                var m = FindCallback(b.GetType(), "OnApplicationPause", typeof(bool));
                if (m != null) Invoke(b, m, new object[] { paused });
            }
        }

        private static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in GameObjects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                {
                    if (c is Behaviour b && !b.destroyed) list.Add(b);
                }
            }
            return list;
        }

        private static CallState StateOf(Component c)
        {
            return States.GetValue(c, _ => new CallState());
        }

        internal static void Register(GameObject go)
        {
            GameObjects.Add(go);
        }

        /// <summary>Awake and OnEnable for what became active below t.</summary>
        internal static void Activate(Transform t)
        {
            var go = t.gameObject;
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (var child in t.children.ToList()) Activate(child);
        }

        private static void Wake(Component c)
        {
            if (_editing || !(c is Behaviour b) || c.destroyed || !c.gameObject.activeInHierarchy) return;
            var state = StateOf(c);
            if (!state.Awoken)
            {
                state.Awoken = true;
                CallIfExists(c, "Awake");
            }
            if (b.enabled && !state.Enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                state.Enabled = true;
                CallIfExists(c, "OnEnable");
            }
        }

        /// <summary>OnDisable for what became inactive below t; its coroutines stop.</summary>
        internal static void Deactivate(Transform t)
        {
            foreach (var c in t.gameObject.components.ToList()) Disable(c, true);
            foreach (var child in t.children.ToList()) Deactivate(child);
        }

        private static void Disable(Component c, bool stopCoroutines)
        {
            var state = StateOf(c);
            if (state.Enabled)
            {
                state.Enabled = false;
                CallIfExists(c, "OnDisable");
            }
            if (stopCoroutines && c is MonoBehaviour mb) StopAllCoroutines(mb);
        }

        internal static void Added(Component c)
        {
            Wake(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled) Wake(b);
            else Disable(b, false);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            var due = Destroys.Where(d => d.Value <= Time.time).ToList();
            foreach (var d in due)
            {
                Destroys.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyTree(go.transform);
                go.transform.SetParentSilently(null);
                return;
            }
            if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(Transform t)
        {
            foreach (var child in t.children.ToList()) DestroyTree(child);
            foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c);
            t.gameObject.destroyed = true;
            GameObjects.Remove(t.gameObject);
        }

        private static void DestroyComponent(Component c)
        {
            Disable(c, true);
            Invocations.RemoveAll(i => i.Owner == (object)c);
            if (StateOf(c).Awoken) CallIfExists(c, "OnDestroy");
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The owner's active state is not checked here, so the routine's first step runs
            // anyway. Unity refuses StartCoroutine on an inactive GameObject and logs an error.
            var c = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(c);
            Advance(c);
            // Unity queues a coroutine when it yields: one started during this first step resumes before it.
            if (Coroutines.Remove(c)) Coroutines.Add(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                }
                if (!more)
                {
                    c.done = true;
                    return;
                }
                var y = c.routine.Current;
                c.endOfFrame = false;
                switch (y)
                {
                    case null:
                    // WaitForFixedUpdate resumes on the next frame here, just like yield null.
                    // Unity resumes it after the next FixedUpdate pass.
                    case WaitForFixedUpdate _:
                        int frame = Time.frameCount;
                        c.waitUntilReady = () => Time.frameCount > frame;
                        return;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        c.waitUntilReady = () => Time.time >= until;
                        return;
                    case WaitForEndOfFrame _:
                        int f = Time.frameCount;
                        bool inEnd = _endOfFrame;
                        c.endOfFrame = true;
                        c.waitUntilReady = () => !inEnd || Time.frameCount > f;
                        return;
                    case Coroutine other:
                        if (other.done) continue;
                        c.waitUntilReady = () => other.done;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        c.waitUntilReady = () => op.isDone;
                        return;
                    case IEnumerator nested:
                        var child = new Coroutine { owner = c.owner, routine = nested };
                        c.child = child;
                        Coroutines.Add(child);
                        Advance(child);
                        if (child.done) continue;
                        c.waitUntilReady = () => child.done;
                        return;
                    default:
                        int fr = Time.frameCount;
                        c.waitUntilReady = () => Time.frameCount > fr;
                        return;
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (c.owner != null && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
                {
                    Stop(c);
                    continue;
                }
                if (c.waitUntilReady == null || c.waitUntilReady()) Advance(c);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        private static void Stop(Coroutine c)
        {
            for (var x = c; x != null; x = x.child) x.done = true;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            Stop(c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in Coroutines.Where(c => c.owner == (object)owner && c.routine == routine).ToList()) Stop(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in Coroutines.Where(c => c.owner == (object)owner).ToList()) Stop(c);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            Invocations.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invocations.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return Invocations.Any(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvocations()
        {
            foreach (var i in Invocations.Where(i => i.Time <= Time.time).ToList())
            {
                if (!Invocations.Contains(i)) continue;
                if (i.Repeat > 0) i.Time += i.Repeat;
                else Invocations.Remove(i);
                if (i.Owner.destroyed) continue;
                var m = FindMethod(i.Owner.GetType(), i.Method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                else Invoke(i.Owner, m, null);
            }
        }

        // ---- reflection helpers ----

        /// <summary>The most derived method of that name with no parameters (or the given one).</summary>
        internal static MethodInfo FindCallback(Type type, string name, Type parameter = null)
        {
            lock (Callbacks)
            {
                if (Callbacks.TryGetValue((type, name), out var cached)) return cached;
                MethodInfo found = null;
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition &&
                        (parameter == null ? m.GetParameters().Length == 0 : m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == parameter));
                }
                Callbacks[(type, name)] = found;
                return found;
            }
        }

        /// <summary>A method for SendMessage/Invoke: no parameter, or one that takes the value.</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Members))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            }
            return null;
        }

        internal static void CallIfExists(object target, string name)
        {
            var m = FindCallback(target.GetType(), name);
            if (m != null) Invoke(target, m, null);
        }

        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }
}

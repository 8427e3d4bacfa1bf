// Stand-in for Unity's player loop (Unity engine): sends MonoBehaviour messages, resumes coroutines, runs Invoke timers and destroys at frame end; one frame is 1/60 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        /// <summary>
        /// Each Step advances time by exactly this much, unlike Unity, where frame time follows the
        /// real clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        private static float _fixedTime;
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float at)> _toDestroy = new List<(Object, float)>();
        private static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs after every Update, before LateUpdate (tween engines hook here).</summary>
        public static event Action Updated;
        /// <summary>Runs at the very end of each frame.</summary>
        public static event Action FrameEnded;

        private class InvokeTimer { public MonoBehaviour owner; public string method; public float at, repeat; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            foreach (var b in Live().Where(b => !b.started).ToList())
                if (b.isActiveAndEnabled && !b.started) { b.started = true; Send(b, "Start"); }
            for (_fixedTime += Time.deltaTime; _fixedTime >= Time.fixedDeltaTime; _fixedTime -= Time.fixedDeltaTime)
                foreach (var b in Live().ToList()) if (b.isActiveAndEnabled) Send(b, "FixedUpdate");
            foreach (var b in Live().ToList()) if (b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            foreach (var c in Live().SelectMany(b => b.coroutines).ToList())
                if (!c.done && !c.WaitsForEndOfFrame && c.owner.gameObject.activeInHierarchy && c.Ready()) c.Step();
            Safe(Updated);
            foreach (var b in Live().ToList()) if (b.isActiveAndEnabled) Send(b, "LateUpdate");
            foreach (var c in Live().SelectMany(b => b.coroutines).ToList())
                if (!c.done && c.WaitsForEndOfFrame && c.owner.gameObject.activeInHierarchy) c.Step();
            Safe(FrameEnded);
            FlushDestroyed();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        /// <summary>Sends OnApplicationPause/Focus/Quit to every live behaviour.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (var b in Live().ToList()) Send(b, message, arg);
        }

        private static IEnumerable<MonoBehaviour> Live() => _behaviours.Where(b => !b.destroyed);

        private static void Safe(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
                try { d(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Send(Object c, string message, object arg = null)
        {
            var type = c.GetType();
            MethodInfo m;
            int arity = arg == null ? 0 : 1;
            lock (_methods)
                if (!_methods.TryGetValue((type, message + arity), out m))
                {
                    for (var t = type; t != null && m == null; t = t.BaseType)
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(x => x.Name == message && x.GetParameters().Length <= 1)
                            .OrderBy(x => x.GetParameters().Length == arity ? 0 : 1).FirstOrDefault();
                    if (m != null && m.GetParameters().Length > arity && arg == null && (message == "Update" || message == "FixedUpdate" || message == "LateUpdate" || message == "Start" || message == "Awake")) m = null;
                    _methods[(type, message + arity)] = m;
                }
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg ?? DefaultOf(m.GetParameters()[0].ParameterType) });
                if (result is System.Collections.IEnumerator e && c is MonoBehaviour mb && (message == "Start" || message == "Awake")) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        private static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.suspendMessages) return;
            if (c is MonoBehaviour mb && !_behaviours.Contains(mb)) _behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.suspendMessages) return;
            foreach (var g in go.SelfAndDescendants().ToList())
            {
                if (g != go && !g.activeSelf) continue;
                foreach (var c in g.components.ToList())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (nowActive) Wake(mb);
                    else
                    {
                        if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !b.gameObject.activeInHierarchy) return;
            Send(mb, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay) => _toDestroy.Add((obj, Time.time + delay));

        private static void FlushDestroyed()
        {
            var due = _toDestroy.Where(d => d.at <= Time.time).ToList();
            _toDestroy.RemoveAll(d => d.at <= Time.time);
            foreach (var (obj, _) in due) obj.DestroyNow();
            _behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void ComponentDestroyed(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            _invokes.Add(new InvokeTimer { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            _invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            _invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));

        private static void RunInvokes()
        {
            foreach (var i in _invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (i.repeat > 0) i.at += i.repeat; else _invokes.Remove(i);
                if (i.owner.destroyed) { _invokes.Remove(i); continue; }
                if (i.owner.isActiveAndEnabled) Send(i.owner, i.method);
            }
        }
    }
}

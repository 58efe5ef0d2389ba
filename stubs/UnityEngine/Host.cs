// Stand-in for the engine's player loop: scene registry and loading, object lifecycle (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy), deferred Destroy, Instantiate that copies a
// hierarchy, Invoke and coroutines by name, 2D trigger contacts and raycasts, and fixed 1/60 s frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<string, (int index, Action build)> _scenes = new Dictionary<string, (int, Action)>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due, float rate)> _invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<KeyCode, int> _hold = new Dictionary<KeyCode, int>();
        static object _pendingScene;

        /// <summary>True while a scene builder runs: objects get Awake and OnEnable only once it has finished.</summary>
        public static bool Building { get; private set; }
        public static bool QuitRequested { get; private set; }
        public static string SceneName { get; private set; } = "";
        public static int SceneIndex { get; private set; } = -1;
        /// <summary>Exceptions thrown by scripts (the engine logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static double ScaledTime, UnscaledTime;
        internal static int Frame;
        internal static float Delta;

        public static IEnumerable<GameObject> Objects => _objects.Where(o => !o._destroyed).ToList();

        public static void RegisterScene(string name, int buildIndex, Action build) => _scenes[name] = (buildIndex, build);

        /// <summary>Loads a scene at once (the host's first load; scripts' loads wait for the end of the frame).</summary>
        public static void LoadScene(object nameOrIndex)
        {
            // A scene name or index that was never registered makes First throw
            // InvalidOperationException here. Unity instead logs an error and loads nothing.
            var entry = _scenes.First(s => s.Key.Equals(nameOrIndex) || s.Value.index.Equals(nameOrIndex));
            foreach (var go in Objects.Where(o => o._transform._parent == null && !o._keep)) DestroyNow(go);
            _contacts.Clear();
            SceneName = entry.Key;
            SceneIndex = entry.Value.index;
            Build(entry.Value.build);
        }

        internal static void RequestLoad(object nameOrIndex) => _pendingScene = nameOrIndex;

        /// <summary>Runs a builder; the objects it creates get their lifecycle calls after it returns.</summary>
        public static void Build(Action build)
        {
            Building = true;
            try { build(); } finally { Building = false; }
            var made = _objects.Where(o => o._pending).ToList();
            foreach (var o in made) o._pending = false;
            foreach (var o in made)
                if (o.activeInHierarchy) foreach (var c in o._components.ToArray()) Activate(c);
        }

        /// <summary>Makes an object a prefab asset: it takes no part in the scene; Instantiate makes live copies.</summary>
        public static GameObject Template(GameObject go)
        {
            foreach (var o in Subtree(go)) { o._template = true; o._pending = false; _objects.Remove(o); }
            return go;
        }

        /// <summary>Holds a key for the given time (at least one frame); a new hold is a new press, so GetKeyDown is true on its first frame.</summary>
        public static void HoldKey(KeyCode key, float seconds = 0)
        {
            _hold[key] = Math.Max(1, (int)Math.Round(seconds * 60));
            Input._prev.Remove(key);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !QuitRequested; i--) Step();
        }

        /// <summary>One frame: Start, physics, Update, coroutines, Invoke, tweens, animators, then destroys and scene loads.</summary>
        public static void Step()
        {
            Frame++;
            // Every frame here lasts exactly 1/60 s of unscaled time. Unity measures the real time
            // each frame takes.
            Delta = 1f / 60f * Time.timeScale;
            ScaledTime += Delta;
            UnscaledTime += 1f / 60f;
            Input._held = new HashSet<KeyCode>(_hold.Where(h => h.Value > 0).Select(h => h.Key));
            var objs = _objects.Where(o => !o._destroyed).ToArray();
            foreach (var mb in Behaviours(objs).Where(m => m._awoken && !m._started && m._enabledCalled).ToList())
            {
                mb._started = true;
                if (CallLife(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
            }
            if (Delta > 0)
            {
                // FixedUpdate runs once per frame in this stub. Unity runs it on its own fixed
                // timestep, 0.02 s by default, so it can run zero, one or several times in a
                // frame.
                foreach (var mb in Behaviours(objs)) if (mb._started && mb._enabledCalled) CallLife(mb, "FixedUpdate");
                Physics();
            }
            // This stub never calls LateUpdate. Unity calls it on each enabled script after
            // Update, every frame.
            foreach (var mb in Behaviours(objs)) if (mb._started && mb._enabledCalled && !mb._destroyed) CallLife(mb, "Update");
            RunCoroutines();
            RunInvokes();
            DG.Tweening.DOTween.Update(Delta);
            foreach (var o in objs.Where(o => o.activeInHierarchy))
                foreach (var c in o._components.ToArray())
                {
                    if (c is Animator a && a._enabledCalled) a.Tick(Delta);
                    if (c is ParticleSystem p) p.Tick(Delta);
                }
            var dead = _toDestroy.ToArray();
            _toDestroy.Clear();
            foreach (var o in dead) DestroyNow(o);
            _objects.RemoveAll(o => o._destroyed);
            Input._prev = Input._held;
            foreach (var k in _hold.Keys.ToList()) if (--_hold[k] <= 0) _hold.Remove(k);
            if (_pendingScene != null) { var s = _pendingScene; _pendingScene = null; LoadScene(s); }
        }

        /// <summary>Clears every object, timer and input (tests start from here).</summary>
        public static void Reset()
        {
            foreach (var go in Objects.Where(o => o._transform._parent == null)) DestroyNow(go);
            _objects.Clear(); _toDestroy.Clear(); _coroutines.Clear(); _invokes.Clear(); _contacts.Clear(); _hold.Clear();
            Input._held.Clear(); Input._prev.Clear(); Input._touches.Clear(); Errors.Clear();
            _pendingScene = null; QuitRequested = false; ScaledTime = 0; Time.timeScale = 1;
            DG.Tweening.DOTween.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        internal static void Quit()
        {
            foreach (var mb in Behaviours(Objects).Where(m => m._awoken).ToList()) CallLife(mb, "OnApplicationQuit");
            QuitRequested = true;
        }

        static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> objs) =>
            objs.SelectMany(o => o._components.ToArray()).OfType<MonoBehaviour>();

        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            foreach (var t in go._transform._children.ToArray()) list.AddRange(Subtree(t._go));
            return list;
        }

        #region lifecycle
        internal static void Created(GameObject go)
        {
            _objects.Add(go);
            go._pending = Building;
        }

        internal static void Added(Component c)
        {
            if (!c._go._template && !c._go._pending && c._go.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (c._destroyed || c._go._template || c._go._pending) return;
            if (!c._awoken) { c._awoken = true; if (c is MonoBehaviour) CallLife(c, "Awake"); }
            if (c._destroyed || !c._go.activeInHierarchy || c is Behaviour b && !b._enabled || c._enabledCalled) return;
            c._enabledCalled = true;
            c.EngineEnable();
            if (c is MonoBehaviour) CallLife(c, "OnEnable");
        }

        static void Deactivate(Component c)
        {
            if (!c._enabledCalled) return;
            c._enabledCalled = false;
            if (c is MonoBehaviour) CallLife(c, "OnDisable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go._activeSelf == value) return;
            var sub = Subtree(go);
            var was = sub.Select(o => o.activeInHierarchy).ToArray();
            go._activeSelf = value;
            if (go._template || go._pending) return;
            for (int i = 0; i < sub.Count; i++)
            {
                bool now = sub[i].activeInHierarchy;
                if (now && !was[i]) foreach (var c in sub[i]._components.ToArray()) Activate(c);
                if (!now && was[i])
                    foreach (var c in sub[i]._components.ToArray())
                    {
                        Deactivate(c);
                        if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
                    }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._go == null || b._go._template || b._go._pending) return;
            if (b._enabled) Activate(b); else Deactivate(b);
        }

        internal static void Destroy(Object o) => _toDestroy.Add(o);

        internal static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject go)
            {
                var sub = Subtree(go);
                foreach (var s in sub) foreach (var c in s._components.ToArray()) Deactivate(c);
                foreach (var s in sub)
                {
                    foreach (var c in s._components.ToArray())
                    {
                        if (c._awoken && c is MonoBehaviour) CallLife(c, "OnDestroy");
                        c._destroyed = true;
                    }
                    s._destroyed = true;
                }
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
            }
            else if (o is Component c)
            {
                Deactivate(c);
                if (c._awoken && c is MonoBehaviour) CallLife(c, "OnDestroy");
                c._destroyed = true;
                c._go?._components.Remove(c);
            }
            else o._destroyed = true;
        }
        #endregion

        #region instantiate
        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? ((Component)original)._go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, null, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            root._transform._lp = src._transform.position;
            root._name = src._name + "(Clone)";
            if (!Building)
            {
                var sub = Subtree(root);
                foreach (var o in sub) o._pending = false;
                foreach (var o in sub) if (o.activeInHierarchy) foreach (var c in o._components.ToArray()) Activate(c);
            }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src._name, src._transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go._pending = true;
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            var t = go._transform;
            t._lp = src._transform._lp; t._ls = src._transform._ls; t._le = src._transform._le;
            if (t is RectTransform rt) { rt.sizeDelta = ((RectTransform)src._transform).sizeDelta; rt.pivot = ((RectTransform)src._transform).pivot; }
            map[src] = go;
            map[src._transform] = t;
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            if (parent != null) { t._parent = parent; parent._children.Add(t); }
            foreach (var child in src._transform._children) CopyTree(child._go, t, map);
            return go;
        }

        /// <summary>Copies what the engine serializes: public and [SerializeField] fields of scripts, all state of engine components.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var type = src.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour)) continue;
                bool engine = type.Assembly == typeof(Host).Assembly;
                foreach (var f in type.GetFields(All))
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o is Material mat ? new Material(mat) : o;
                case Events.UnityEventBase e:
                    return e.Copy();
                case Array a when a.Rank == 1:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList list when list.GetType().IsGenericType && list.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                // Other references are shared between the original and the clone here, including a
                // [Serializable] class instance held in a field or in a list. Unity serializes
                // such values, so the clone gets its own copy.
                default:
                    return value;
            }
        }

        /// <summary>Serialized fields of a script that are lists, arrays, events or [Serializable] classes are never null.</summary>
        internal static void FillDefaults(Component c)
        {
            for (var type = c.GetType(); type.Assembly != typeof(Host).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(All))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!ft.IsArray && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && ft.GetConstructor(Type.EmptyTypes) != null
                             && (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft.IsDefined(typeof(SerializableAttribute))))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
        #endregion

        #region calls by name
        static MethodInfo FindMethod(Type t, string name)
        {
            if (_methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                m = x.GetMethods(All).FirstOrDefault(mi => mi.Name == name);
            return _methods[(t, name)] = m;
        }

        static object CallLife(Component c, string name) => c._destroyed ? null : CallByName(c, name, null);

        /// <summary>Calls a method by name (private too), passing the value when the method takes a parameter.</summary>
        internal static object CallByName(Component c, string name, object value)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            var args = ps.Length == 0 ? null : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException ex)
            {
                Errors.Add(ex.InnerException);
                Debug.LogError(ex.InnerException);
                return null;
            }
        }
        #endregion

        #region invoke and coroutines
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) => _invokes.Add((mb, method, ScaledTime + time, rate));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => _invokes.RemoveAll(i => i.owner == (object)mb && i.method == method);

        static void RunInvokes()
        {
            foreach (var inv in _invokes.OrderBy(i => i.due).ToList())
            {
                int k = _invokes.IndexOf(inv);
                if (k < 0 || inv.due > ScaledTime + 1e-6) continue;
                if (inv.owner._destroyed) { _invokes.RemoveAt(k); continue; }
                if (inv.rate > 0) _invokes[k] = (inv.owner, inv.method, inv.due + inv.rate, inv.rate);
                else _invokes.RemoveAt(k);
                CallByName(inv.owner, inv.method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb._go != null && !mb._go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, name = name };
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var co in _coroutines) if (co.owner == (object)mb && which(co)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Errors.Add(ex); Debug.LogError(ex); more = false; }
            if (!more || co.done) { co.done = true; return; }
            co.waiting = co.routine.Current;
            if (co.waiting is WaitForSeconds w) co.resumeAt = ScaledTime + w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.done || co.lastFrame == Frame) continue;
                if (co.owner._destroyed) { co.done = true; continue; }
                var w = co.waiting;
                // Only WaitForSeconds, WWW and Coroutine are actually waited on. Any other yielded
                // value resumes the routine on the next frame, such as WaitForEndOfFrame,
                // WaitUntil or a nested IEnumerator. Unity waits for each of these, and it runs a
                // nested IEnumerator as a coroutine of its own.
                bool ready = w is WaitForSeconds ? ScaledTime >= co.resumeAt - 1e-6 : w is WWW www ? www.Wait() : !(w is Coroutine c) || c.done;
                if (ready) Advance(co);
            }
            _coroutines.RemoveAll(c => c.done);
        }
        #endregion

        #region physics
        static bool Live(Collider2D c) => !c._destroyed && c._enabledCalled && c._go.activeInHierarchy;

        static void Physics()
        {
            var cols = _objects.Where(o => !o._destroyed).SelectMany(o => o._components).OfType<Collider2D>().Where(Live).ToList();
            foreach (var c in cols) c.Measure();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                // Only pairs with at least one trigger are checked. Two solid colliders never get
                // OnCollisionEnter2D or any other collision message, as they would in Unity.
                if (!cols[i].isTrigger) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Trigger messages here need no Rigidbody2D and ignore layers. Unity sends
                    // them only when one of the two colliders has a Rigidbody2D and their layers
                    // are set to collide.
                    if (i == j || b.isTrigger && j < i || a._go == b._go || !a.Overlaps(b) || !Live(a) || !Live(b)) continue;
                    now.Add((a, b));
                    // When a pair stops overlapping, it just drops out of the contact set.
                    // OnTriggerExit2D, which Unity sends at that point, is never sent.
                    string msg = _contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    a._go.SendMessage(msg, b);
                    if (Live(a) && Live(b)) b._go.SendMessage(msg, a);
                }
            }
            _contacts = now;
        }

        internal static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in _objects.Where(o => !o._destroyed).SelectMany(o => o._components).OfType<Collider2D>().Where(Live))
            {
                c.Measure();
                float t = c.Cast(origin, dir, distance);
                if (t >= 0) hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        #endregion
    }
}

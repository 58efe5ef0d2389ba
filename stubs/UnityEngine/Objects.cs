// Stand-in for the engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): destroyed objects compare equal to null, components live on game objects in a
// transform hierarchy, and the lifecycle calls go through Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c && c._go != null ? c._go._name : _name; }
            set { if (this is Component c && c._go != null) c._go._name = value; else _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object o) => o is null ? this == null : ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj != null) Host.Destroy(obj); }
        public static void DestroyImmediate(Object obj) { if (obj != null) Host.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?._go;
            // Marks the root of the hierarchy even when obj sits under a parent, so the whole tree
            // is kept; the engine applies DontDestroyOnLoad only to root objects and warns
            // otherwise.
            if (go != null) go.transform.root.gameObject._keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true, _keep, _template, _pending;
        string _tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            _name = name;
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(_transform);
            Host.Created(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c) { c._go = this; _components.Add(c); }

        public Transform transform => _transform;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && _activeSelf && (_transform._parent == null || _transform._parent._go.activeInHierarchy);
        /// <summary>
        /// Any string is accepted here; the engine throws when the tag is not defined.
        /// </summary>
        public string tag { get => _tag; set => _tag = value; }
        public void SetActive(bool value) => Host.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Host.FillDefaults(c);
            Attach(c);
            Host.Added(c);
            return c;
        }

        public Component GetComponent(Type t) => _components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c._destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();

        /// <summary>
        /// Searches inactive children too, unlike the engine's default, which skips inactive
        /// objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (var child in _transform._children)
            {
                c = child._go.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Calls the named method (private too) on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A name no component has is silently ignored here; the engine's default options log
            // an error when there is no receiver.
            foreach (var c in _components.ToArray())
                if (c is MonoBehaviour) Host.CallByName(c, methodName, value);
        }

        /// <summary>The first active object in the loaded scenes with this name.</summary>
        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o._name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken, _started, _enabledCalled;

        public GameObject gameObject => _go;
        public Transform transform => _go?._transform;
        public string tag { get => _go.tag; set => _go.tag = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => _go.SendMessage(methodName, value);

        /// <summary>Engine components' own reaction to being enabled or disabled (an animator restarts).</summary>
        internal virtual void EngineEnable() { }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled != value) { _enabled = value; Host.EnabledChanged(this); } }
        }

        public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _lp, _ls = Vector3.one, _le;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// Only world position is kept when worldPositionStays is true; the engine keeps world
        /// rotation and scale as well.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t._children.FirstOrDefault(c => c._go._name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 localPosition { get => _lp; set => _lp = value; }
        public Vector3 localScale { get => _ls; set => _ls = value; }
        public Vector3 localEulerAngles { get => _le; set => _le = value; }
        public Quaternion localRotation { get => Quaternion.Euler(_le); set => _le = value.eulerAngles; }
        public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);

        public Vector3 position
        {
            get => _parent == null ? _lp : _parent.TransformPoint(_lp);
            set => _lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            // On a root object the stored angles come back as set, so -90 reads back as -90, where
            // the engine wraps it to 270.
            get => _parent == null ? _le : rotation.eulerAngles;
            set { if (_parent == null) _le = value; else rotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var r = rotation;
            var local = Vector3.Scale(lossyScale, p);
            return position + (r.w == 1 ? local : r * local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var d = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 v) => position += rotation * v;
    }

    /// <summary>A UI transform: anchoredPosition is the local position; the rectangle spans sizeDelta around the pivot.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => _lp; set => _lp = new Vector3(value.x, value.y, _lp.z); }
        public Vector3 anchoredPosition3D { get => _lp; set => _lp = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) =>
            Host.StartCoroutine(this, (IEnumerator)Host.CallByName(this, methodName, value), methodName);
        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, co => co.name == methodName);
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(this, co => co == routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal object waiting;
        internal double resumeAt;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

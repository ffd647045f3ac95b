// Stand-in for the engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour), written from the game's calls; it is not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private static bool IsDead(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsDead(a) || IsDead(b))
            {
                return IsDead(a) && IsDead(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsDead(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsDead(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsDead(obj))
            {
                Engine.DestroyQueue.Add(obj);
            }
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent, false, Vector3.zero);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, null, true, position);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.SceneComponents().OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _prefab;
        private bool _activeSelf = true;

        public string tag = "Untagged";
        public int layer;

        /// <summary>
        /// Creates an object in the scene; a RectTransform among the types replaces its Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
            Engine.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            // Unlike Unity, setting the flag sends no OnEnable or OnDisable. Turning it on runs
            // Engine.AwakeAll, which wakes every active script in the scene that has not woken,
            // not only this object's scripts.
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _activeSelf = value;
            if (value)
            {
                Engine.AwakeAll();
            }
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        internal void ReplaceTransform(Transform value)
        {
            transform = value;
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            component._order = ++Engine.Counter;
            _components.Add(component);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            if (!includeInactive && !_activeSelf)
            {
                yield break;
            }
            yield return this;
            foreach (var child in transform._children.ToList())
            {
                foreach (var go in child.gameObject.Hierarchy(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Hierarchy(includeInactive).SelectMany(go => go._components.OfType<T>()).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            // Unity's GetComponentsInParent skips inactive objects unless includeInactive is
            // passed. This stub has no such argument and collects from every ancestor.
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                found.AddRange(t.gameObject._components.OfType<T>());
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>().FirstOrDefault();
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal int _order;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return _gameObject.GetComponentsInParent<T>(); }
        public bool CompareTag(string value) { return _gameObject.CompareTag(value); }

        /// <summary>
        /// Called on a clone once its references are remapped.
        /// </summary>
        internal virtual void AfterClone()
        {
        }

        /// <summary>
        /// Called by the engine once a frame, after LateUpdate.
        /// </summary>
        internal virtual void Tick()
        {
        }

        internal Component CloneShallow()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Positions only add up along the parent chain; parent rotation and scale are ignored,
            // unlike Unity. SetParent with worldPositionStays therefore keeps only the position.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 eulerAngles
        {
            // Angles are summed per axis rather than combined as rotations, so the results match
            // Unity only for rotations about a single axis.
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Transform parent
        {
            get { return _parent; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public int GetSiblingIndex()
        {
            // For a root object this stub always gives 0, where Unity gives its index among the
            // scene's root objects.
            return _parent == null ? 0 : _parent._children.IndexOf(this);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToList().GetEnumerator();
        }

        internal override void AfterClone()
        {
            _parent = null;
            _children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, enabled is a property that sends OnEnable or OnDisable when changed. Here it
        /// is a plain field, so changing it calls neither.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal int ResumeFrame;
        internal float ResumeTime;
    }

    /// <summary>
    /// Base of the game's scripts; the engine calls their Awake, Start, Update, LateUpdate,
    /// FixedUpdate and trigger methods by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = this, Routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var coroutine = StartCoroutine((IEnumerator)method.Invoke(this, null));
            coroutine.MethodName = methodName;
            return coroutine;
        }

        /// <summary>
        /// Stops this behaviour's coroutines that were started by the method name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            Engine.Routines.RemoveAll(c => c.Owner == this && c.MethodName == methodName);
        }

        public static void print(object message)
        {
            // Unity's print goes through Debug.Log to the console log. This stub writes straight
            // to Engine.Out.
            Engine.Out.WriteLine(message);
        }

        internal override void AfterClone()
        {
            _awoken = false;
            _started = false;
        }
    }
}

// Stand-in for the game engine's object model: objects, components, transforms and behaviours.
// The frame loop and the host side are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed, bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && _destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name; Unity adds the type in brackets, as "Player
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, Quaternion.identity); }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
            // Marks the root even when given a child; Unity keeps only root objects this way and
            // warns about a child.
            go.transform.root.gameObject._keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine._objects.Where(o => o.activeInHierarchy))
            {
                if (go is T)
                {
                    return (T)(Object)go;
                }
                foreach (Component c in go._components)
                {
                    if (c is T)
                    {
                        return (T)(Object)c;
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool _active = true, _inScene = true, _keep;
        internal readonly List<Component> _components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine._objects.Add(this);
            Engine.Refresh(this);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && _inScene && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _active = value;
            Engine.Refresh(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            _components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// A tag that is not defined is simply unequal here; Unity reports it as not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string methodName)
        {
            foreach (Component c in _components.ToArray())
            {
                Engine.Call(c, methodName);
            }
        }

        // A name with slashes matches the end of the object's path, e.g. "Panel/Play".
        public static GameObject Find(string name)
        {
            return Engine._objects.FirstOrDefault(g => g.activeInHierarchy && (g.name == name || Engine.PathOf(g).EndsWith("/" + name)));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here; Unity throws a UnityException for
            // it.
            return Engine._objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true, _awoken, _running, _started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                Engine.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { _routine = routine, _owner = this };
            Engine._coroutines.Add(c);
            // Starts even on an inactive object; Unity refuses and logs an error.
            Engine.Step(c);
            return c;
        }

        public void StopAllCoroutines() { Engine._coroutines.RemoveAll(c => c._owner == this); }

        public void Invoke(string methodName, float time)
        {
            Engine._invokes.Add(new Engine.Invocation { Owner = this, Method = methodName, At = Time.time + time });
        }

        public void CancelInvoke() { Engine._invokes.RemoveAll(i => i.Owner == this); }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator _routine;
        internal MonoBehaviour _owner;
        internal object _wait;
        internal float _resumeAt;
        internal int _steppedFrame = -1;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.Refresh(gameObject);
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return _children.Count; } }
        /// <summary>
        /// A bad index throws the list's ArgumentOutOfRangeException; Unity throws a
        /// UnityException, "Transform child out of bounds".
        /// </summary>
        public Transform GetChild(int index) { return _children[index]; }
        /// <summary>
        /// Only direct children with exactly this name match; Unity's Transform.Find also takes a
        /// path such as "Arm/Hand".
        /// </summary>
        public Transform Find(string n) { return _children.FirstOrDefault(c => c.name == n); }

        Vector3 LossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.LossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.LossyScale, localPosition); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = _parent.LossyScale, p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
    }
}

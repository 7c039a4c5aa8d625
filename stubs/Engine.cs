// Stand-in for the game engine's player loop, scene loading and input, with the host side that the start and
// the tests drive: scenes are built in code, frames run at a fixed step, touches, keys, tilt, mouse axes and
// trigger or particle contacts are set from outside.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        static int _suspend;
        internal static string _pendingScene;
        internal static float _loadAt;

        public const float FrameTime = 0.02f;
        // How long a scene takes to load once asked for.
        public const float LoadTime = 0.1f;
        public static string SceneName { get; private set; }
        public static readonly List<Touch> Touches = new List<Touch>();
        public static Vector3 Acceleration;
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static IEnumerable<GameObject> Objects { get { return _objects; } }

        public static void AddScene(string name, Action build) { _scenes[name] = build; }
        public static void KeyUp(KeyCode key) { _keysUp.Add(key); }

        // Destroys everything, the kept objects too, and starts the clock and the saved preferences afresh.
        public static void Reset(int seed = 1)
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
            _pendingScene = null;
            Touches.Clear();
            Axes.Clear();
            _keysUp.Clear();
            Acceleration = Vector3.zero;
            Errors.Clear();
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
            Random._rng = new System.Random(seed);
            PlayerPrefs._path = null;
        }

        // Unloads the scene but for the kept objects, builds the named one, then wakes what it holds.
        public static void Load(string name)
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null && !g._keep).ToArray())
            {
                DestroyNow(go);
            }
            _pendingScene = null;
            SceneName = name;
            _suspend++;
            try
            {
                _scenes[name]();
            }
            finally
            {
                _suspend--;
            }
            RefreshAll();
        }

        // Takes the object and its children out of the scene: an asset that only Instantiate brings in.
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                g._inScene = false;
                _objects.Remove(g);
            }
            Refresh(go);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            // Every frame lasts exactly FrameTime, whereas Unity's deltaTime varies with the real
            // frame length.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in Running())
            {
                if (!b._started && b._running)
                {
                    b._started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame while time runs, unlike Unity, which calls
            // it zero or more times a frame to keep a fixed physics step.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._steppedFrame != Time.frameCount && !(c._wait is WaitForEndOfFrame) && (!(c._wait is WaitForSeconds) || Time.time >= c._resumeAt))
                {
                    Step(c);
                }
            }
            foreach (Invocation i in _invokes.Where(i => Time.time >= i.At).ToArray())
            {
                _invokes.Remove(i);
                Call(i.Owner, i.Method);
            }
            Broadcast("LateUpdate");
            GUI.Drawn.Clear();
            // OnGUI is called once a frame here, before OnRenderImage; Unity calls it several
            // times a frame, once per GUI event, and after the cameras render.
            Broadcast("OnGUI");
            foreach (Behaviour b in Running().Where(b => b.GetComponent<Camera>() != null))
            {
                Call(b, "OnRenderImage", new RenderTexture(), new RenderTexture());
            }
            foreach (Coroutine c in _coroutines.Where(c => c._wait is WaitForEndOfFrame).ToArray())
            {
                Step(c);
            }
            foreach (Object o in _toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            _toDestroy.Clear();
            _keysUp.Clear();
            Axes.Clear();
            if (_pendingScene != null && Time.unscaledTime >= _loadAt)
            {
                Load(_pendingScene);
            }
        }

        // Tells both objects' scripts of a trigger contact, as the physics would.
        public static void Contact(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            // Unlike Unity, no collider or rigidbody is needed on either side; a missing collider
            // reaches the other side's scripts as null.
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            foreach (Component c in a._components.ToArray())
            {
                Call(c, message, cb);
            }
            foreach (Component c in b._components.ToArray())
            {
                Call(c, message, ca);
            }
        }

        // One particle of a playing system hits the target: both sides are told.
        public static bool ParticleHit(GameObject particles, GameObject target)
        {
            ParticleSystem ps = particles.GetComponent<ParticleSystem>();
            // Unity also needs the system's collision module to be on and set to send messages,
            // and it reports only hits its particles really make; neither is checked here.
            if (ps == null || !ps.isPlaying || !particles.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in target._components.ToArray())
            {
                Call(c, "OnParticleCollision", particles);
            }
            foreach (Component c in particles._components.ToArray())
            {
                Call(c, "OnParticleCollision", target);
            }
            return true;
        }

        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform._children.ToArray())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        static IEnumerable<Behaviour> Running()
        {
            return _objects.ToArray().SelectMany(g => g._components.ToArray()).OfType<Behaviour>().Where(b => b._running);
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Running())
            {
                if (b._started && b._running)
                {
                    Call(b, message);
                }
            }
        }

        // Finds a message by name on the most derived type first, private ones too, and runs it; an
        // IEnumerator that it returns runs as a coroutine. A failure is logged and the frame goes on.
        internal static void Call(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message, args.Length);
            MethodInfo m;
            if (!_methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                }
                _methods[key] = m;
            }
            if (m == null || c._destroyed)
            {
                return;
            }
            try
            {
                // Any message, Awake and Update included, may return an IEnumerator that starts as
                // a coroutine; Unity allows this only for some messages, such as Start and
                // collision or trigger messages.
                IEnumerator routine = m.Invoke(c, args) as IEnumerator;
                if (routine != null && c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Step(Coroutine c)
        {
            c._steppedFrame = Time.frameCount;
            bool more;
            try
            {
                more = c._routine.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                _coroutines.Remove(c);
                return;
            }
            c._wait = c._routine.Current;
            if (c._wait is WaitForSeconds)
            {
                c._resumeAt = Time.time + ((WaitForSeconds)c._wait)._seconds;
            }
        }

        static void RefreshAll()
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null).ToArray())
            {
                Refresh(go);
            }
        }

        // Calls Awake, OnEnable and OnDisable wherever the object's or its children's state has changed.
        internal static void Refresh(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                foreach (Behaviour b in g._components.OfType<Behaviour>().ToArray())
                {
                    Refresh(b);
                }
            }
        }

        internal static void Refresh(Behaviour b)
        {
            if (_suspend > 0 || b._destroyed)
            {
                return;
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake");
            }
            bool run = active && b.enabled && !b._destroyed;
            if (run != b._running)
            {
                b._running = run;
                Call(b, run ? "OnEnable" : "OnDisable");
                if (!active)
                {
                    _coroutines.RemoveAll(c => c._owner == b);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null)
            {
                _toDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            IEnumerable<Component> parts = go != null ? Tree(go).SelectMany(g => g._components).ToArray() : new[] { (Component)obj };
            foreach (Behaviour b in parts.OfType<Behaviour>().Where(b => b._running))
            {
                b._running = false;
                Call(b, "OnDisable");
            }
            foreach (Component c in parts)
            {
                Call(c, "OnDestroy");
                c._destroyed = true;
                _coroutines.RemoveAll(r => r._owner == c);
                _invokes.RemoveAll(i => i.Owner == c);
            }
            if (go == null)
            {
                ((Component)obj).gameObject._components.Remove((Component)obj);
                return;
            }
            if (go.transform._parent != null)
            {
                go.transform._parent._children.Remove(go.transform);
            }
            foreach (GameObject g in Tree(go).ToArray())
            {
                g._destroyed = true;
                _objects.Remove(g);
            }
        }

        // Clones the object with its children and components, as Instantiate does.
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            _suspend++;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            finally
            {
                _suspend--;
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // The clone keeps the source's name; Unity's Instantiate adds "(Clone)" to the copied
            // root.
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, _active = source._active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            foreach (Component c in source._components.Skip(1))
            {
                Component copy = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour)
                {
                    ((Behaviour)copy)._enabled = ((Behaviour)c)._enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Copies what the engine would serialize: public and [SerializeField] fields.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        // Engine objects inside the clone point into it; plain [Serializable] objects, arrays and lists are copied deep.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            // Every value type is copied as it is, even a struct that Unity would not serialize.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A non-serializable object is shared by reference here; Unity does not copy such a
            // field, so there the clone keeps what its own initializer set.
            if (!value.GetType().IsSerializable)
            {
                return value;
            }
            object clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): a plain replacement holding only the
// members that the game's scripts and the other stand-ins call, with the frames, messages, coroutines and
// scene loads that running them takes. No physics simulation, rendering, sound or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("host")]
[assembly: InternalsVisibleTo("tests")]

namespace UnityEngine
{
    /// <summary>What the engine does between the scripts: scenes, frames, messages, coroutines.</summary>
    static class Engine
    {
        public static readonly Dictionary<int, Action<int>> scenes = new Dictionary<int, Action<int>>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool quit;
        public static double clock, levelStart;
        static int frame, building;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> invokes = new List<Routine>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();

        class Routine { public MonoBehaviour owner; public IEnumerator body; public string method; public double at; public int frame; }

        public static void Reset()
        {
            objects.Clear(); prefs.Clear(); routines.Clear(); invokes.Clear(); loads.Clear(); doomed.Clear();
            Input.down.Clear();
            quit = false; clock = levelStart = 0; frame = 0;
            Time.timeScale = 1;
            Application.loadedLevel = 0;
        }

        /// <summary>Calls a method by name, public or not, as Unity sends a message; an exception is printed.</summary>
        public static object Send(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length)
                return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); return null; }
        }

        /// <summary>Makes objects as a scene or a clone is made: their behaviours wake once all are made.</summary>
        internal static void Make(Action make)
        {
            int from = objects.Count;
            building++;
            try { make(); }
            finally { building--; }
            foreach (GameObject g in objects.Skip(from).ToArray())
                foreach (Component c in g.components.ToArray())
                    Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (building > 0 || !(c is MonoBehaviour b) || !b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled)
                Send(b, "OnEnable");
        }

        internal static void Sleep(Component c)
        {
            if (!(c is MonoBehaviour b) || !b.awoken)
                return;
            if (b.enabled)
                Send(b, "OnDisable");
            routines.RemoveAll(r => r.owner == b);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (body != null)
                Step(new Routine { owner = owner, body = body });
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e) { Debug.Log(e); return; }
            Wait(r, r.body.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        static void Wait(Routine r, float seconds)
        {
            r.frame = frame;
            r.at = clock + seconds - 1e-6;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            var r = new Routine { owner = owner, method = method };
            Wait(r, delay);
            invokes.Add(r);
        }

        static bool Due(Routine r) => frame > r.frame && clock >= r.at;

        public static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static bool Running(MonoBehaviour b) => b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float length)
        {
            frame++;
            Time.deltaTime = length * Time.timeScale;
            clock += Time.deltaTime;
            var live = Behaviours();
            foreach (MonoBehaviour b in live)
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (Running(b))
                    Send(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (!r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (Due(r) && routines.Remove(r))
                    Step(r);
            foreach (Routine r in invokes.ToArray())
                if (Due(r) && invokes.Remove(r) && r.owner)
                    Send(r.owner, r.method);
            foreach (AsyncOperation op in loads.ToArray())
                if ((op.progress += 0.25f) >= 1)
                {
                    loads.Remove(op);
                    Load(op.scene);
                    op.isDone = true;
                }
            foreach (GameObject g in doomed.ToArray())
                g.Kill();
            doomed.Clear();
            Input.down.Clear();
        }

        internal static AsyncOperation LoadAsync(int scene)
        {
            var op = new AsyncOperation { scene = scene };
            loads.Add(op);
            return op;
        }

        /// <summary>Replaces every object not kept across loads with the scene that the start registered.</summary>
        public static void Load(int scene)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.kept && g.transform.parent == null)
                    g.Kill();
            Application.loadedLevel = scene;
            levelStart = clock;
            Make(() => scenes[scene](scene));
            foreach (MonoBehaviour b in Behaviours())
                Send(b, "OnLevelWasLoaded", scene);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned here, and any other Object throws InvalidCastException.
        /// Unity also instantiates components and assets.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = null;
            Engine.Make(() => copy = ((GameObject)original).Clone(null, position - ((GameObject)original).transform.position));
            copy.name = original.name + "(Clone)";
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Only GameObjects are queued. A component passed here stays, unlike in Unity, which
        /// removes that component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
                Engine.doomed.Add(g);
        }

        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Kill();

        /// <summary>
        /// A component throws InvalidCastException here, while Unity keeps the component's whole
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool self = true;
        /// <summary>
        /// Any string is accepted, unlike in Unity, which throws when a tag not defined in the
        /// project is set or searched for.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            activeInHierarchy ? Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault() : default(T);

        IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        public void SetActive(bool value)
        {
            Component[] changing = Tree().Where(g => g.activeInHierarchy != value).SelectMany(g => g.components).ToArray();
            self = value;
            foreach (Component c in changing)
                if (c.gameObject.activeInHierarchy == value)
                {
                    if (value)
                        Engine.Wake(c);
                    else
                        Engine.Sleep(c);
                }
        }

        internal void Kill()
        {
            foreach (GameObject g in Tree().ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
                Engine.objects.Remove(g);
            }
            transform.parent = null;
        }

        internal GameObject Clone(Transform parent, Vector3 offset)
        {
            var copy = new GameObject(name) { tag = tag, self = self };
            copy.transform.parent = parent;
            copy.transform.position = transform.position + offset;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components.Skip(1))
                copy.components.Add(c.CopyTo(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform, offset);
            return copy;
        }

        /// <summary>
        /// Only whole names are compared, so a name with slashes never matches. Unity reads it as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }

        /// <summary>
        /// The options argument is ignored. RequireReceiver reports nothing when no method receives
        /// the message, whereas Unity logs an error.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Engine.Send(b, methodName, value);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike in Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine(Engine.Send(this, methodName) as IEnumerator);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A stored world position. Moving a parent leaves its children where they were, unlike in
        /// Unity, where children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform owner;

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Transform parent
        {
            get => owner;
            set
            {
                owner?.children.Remove(this);
                owner = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 a = fromDirection, axis = Vector3.Cross(a, toDirection);
            float w = a.magnitude * toDirection.magnitude + a.x * toDirection.x + a.y * toDirection.y + a.z * toDirection.z;
            if (w < 1e-6f)
                axis = Math.Abs(a.x) > Math.Abs(a.z) ? new Vector3(-a.y, a.x, 0) : new Vector3(0, -a.z, a.y);
            float n = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z + w * w);
            return new Quaternion(axis.x / n, axis.y / n, axis.z / n, w / n);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##}, {w:0.##})";
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time => (float)Engine.clock;
        public static float timeSinceLevelLoad => (float)(Engine.clock - Engine.levelStart);
    }

    public enum KeyCode { Escape = 27, Mouse0 = 323 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// Always Android, whatever machine runs it, unlike in Unity, which reports the actual
        /// platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static AsyncOperation LoadLevelAsync(int index) => Engine.LoadAsync(index);

        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal int scene;
    }

    /// <summary>
    /// Values live only in memory and Engine.Reset clears them, unlike in Unity, which stores them
    /// on disk across runs.
    /// </summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => Engine.prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
        public static void SetString(string key, string value) => Engine.prefs[key] = value;
        public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Engine.prefs.Remove(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum AndroidActivityIndicatorStyle { Large }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Debug.Log("Handheld: activity indicator style " + style);
        public static void StartActivityIndicator() => Debug.Log("Handheld: activity indicator started");
        public static void StopActivityIndicator() => Debug.Log("Handheld: activity indicator stopped");
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public float mass = 1;

        /// <summary>One default physics step (0.02 s) of the force.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * (0.02f / mass);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
        }
    }

    public class Collider : Component { }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        bool paused;
        public bool isPlaying { get; private set; }

        public void Play() => Set(true, false, "Play");
        public void Pause() => Set(false, isPlaying, "Pause");
        public void UnPause() => Set(isPlaying || paused, false, "UnPause");

        void Set(bool playing, bool pausedNow, string what)
        {
            isPlaying = playing;
            paused = pausedNow;
            Debug.Log("AudioSource " + gameObject.name + ": " + what);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute { }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }

    public class Slider : MonoBehaviour { public float value; }

    public class Button : MonoBehaviour { public bool interactable = true; }

    public class Image : MonoBehaviour { public Sprite sprite; }
}

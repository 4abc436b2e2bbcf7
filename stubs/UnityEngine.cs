// Stand-in for the Unity engine (UnityEngine), which cannot be had here: not Unity, but the few
// members that the game's scripts, the start and the tests call, over a plain frame loop
// (UnityPlayer) that runs Awake/Start/Update, Rigidbody2D moves, 2D trigger overlaps, Invoke,
// coroutines and timed Destroy. Nothing is drawn: UnityPlayer.Look lists what would be seen, and
// what the player would hear or see happen is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        internal Object Copy() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = UnityPlayer.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            UnityPlayer.Awaken(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => UnityPlayer.destroys.Add((obj, Time.time + t));
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() =>
            UnityPlayer.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            UnityPlayer.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity; turning an object on only runs any pending
        /// Awake and prints the text of its components.
        /// </summary>
        public void SetActive(bool value)
        {
            bool shown = value && !active;
            active = value;
            if (!shown) return;
            foreach (Component c in components.Where(c => c.Said != null)) UnityPlayer.Print($"[{name}] {c.Said}");
            UnityPlayer.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Looks at this object alone, unlike Unity, which also searches its children.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponent<T>();

        public T AddComponent<T>() where T : Component, new()
        {
            // Sends no Awake, unlike Unity, which runs Awake inside AddComponent on an active
            // object; here Awake waits for the next frame or for Instantiate.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => UnityPlayer.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        // What Look shows of this component, and the text that appears with it.
        internal virtual string Seen => null;
        internal virtual string Said => null;
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position with no tie to parent: moving a parent leaves its children in place,
        /// unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent;
    }

    /// <summary>
    /// Added beside the Transform here, whereas in Unity a RectTransform takes the Transform's
    /// place.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        internal override string Seen => $"size {sizeDelta.x:0}x{sizeDelta.y:0}";
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => UnityPlayer.invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine };
            UnityPlayer.Step(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The frame loop that Unity runs, and the host's hands on it (a tap, a look).</summary>
    public static class UnityPlayer
    {
        public const float FrameTime = 1f / 60f;
        public static Action<string> Print = Console.WriteLine;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double clock;
        static int frame;

        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); overlaps.Clear();
            clock = 0; frame = 0; quit = false; AudioListener.volume = 1;
        }

        /// <summary>Takes a GameObject out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame(FrameTime);
        }

        public static void Tap(Vector3 point)
        {
            Input.mousePosition = point;
            Input.mouseDown = true;
            Frame(FrameTime);
            Input.mouseDown = false;
        }

        public static IEnumerable<string> Look() =>
            from g in objects.ToList() where g.activeInHierarchy
            from c in g.components where c.Seen != null
            select $"{g.name} ({g.transform.position.x:0.#}, {g.transform.position.y:0.#}) {c.Seen}";

        public static void Frame(float dt)
        {
            clock += dt;
            frame++;
            Time.deltaTime = dt;
            Awaken(null);
            foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
            // Bodies move and triggers fire after Update, once per frame, whereas Unity does both
            // in its fixed physics step before Update.
            foreach (MonoBehaviour b in Live()) Send(b, "Update");
            foreach (GameObject g in objects.Where(g => g.activeInHierarchy))
            {
                Rigidbody2D body = g.GetComponent<Rigidbody2D>();
                if (body != null) g.transform.position += (Vector3)body.velocity * dt;
            }
            Touch();
            foreach (var call in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ToList())
            {
                invokes.Remove(call);
                if (call.owner != null) Send(call.owner, call.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (frame >= c.frame && Time.time >= c.time) Step(c);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                // A destroyed component stays in its object's list, and since Live checks only the
                // GameObject, a destroyed MonoBehaviour keeps getting Update, unlike in Unity.
                d.target.destroyed = true;
                if (d.target is GameObject g)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject g in objects.ToList())
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour b && b.enabled && !g.destroyed && g.activeInHierarchy) yield return b;
        }

        internal static void Awaken(GameObject only)
        {
            IEnumerable<MonoBehaviour> behaviours = only == null ? Live()
                : only.activeInHierarchy ? only.components.OfType<MonoBehaviour>().ToList() : Enumerable.Empty<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours) if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
        }

        // Calls OnTriggerEnter2D on both sides of each pair of circles that began to overlap.
        static void Touch()
        {
            List<CircleCollider2D> all = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    // A circle's reach scales with the absolute x scale alone.
                    float reach = all[i].radius * Math.Abs(all[i].transform.localScale.x) + all[j].radius * Math.Abs(all[j].transform.localScale.x);
                    Vector3 d = all[i].transform.position - all[j].transform.position;
                    if (d.x * d.x + d.y * d.y < reach * reach) now.Add((all[i], all[j]));
                }
            // Only entering is reported, with no Exit or Stay, and unlike Unity neither side needs
            // a Rigidbody2D.
            foreach (var (a, b) in now.Except(overlaps).ToList())
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", b);
                foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", a);
            }
            overlaps = now;
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) return;
            c.frame = frame + 1;
            c.time = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            coroutines.Add(c);
        }

        static void Send(Component target, string method, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), method), out MethodInfo m))
                methods[(target.GetType(), method)] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e) =>
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        // Copies a GameObject and its components; fields that point at the original's own parts
        // point at the copy's.
        internal static GameObject Clone(GameObject source)
        {
            // Children are not copied, unlike Unity's Instantiate; fields that are not Objects,
            // such as lists and events, are shared with the original by MemberwiseClone, where
            // Unity copies serialized ones.
            GameObject copy = new GameObject(source.name + "(Clone)") { layer = source.layer, active = source.active };
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = source.transform.parent;
            var map = new Dictionary<Object, Object> { [source] = copy, [source.transform] = copy.transform };
            foreach (Component c in source.components.Where(c => !ReferenceEquals(c, source.transform)))
            {
                Component k = (Component)c.Copy();
                k.gameObject = copy;
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Component k in copy.components)
                for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(k) is Object o && map.TryGetValue(o, out Object mine)) f.SetValue(k, mine);
            return copy;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            float distance = to.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + to / distance * maxDistanceDelta;
        }
    }

    /// <summary>
    /// Holds only the Euler angles it was made from; unlike Unity, it cannot rotate a vector or be
    /// combined.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public override string ToString() { Color32 c = this; return $"#{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}"; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255);
        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            string hex = htmlString.TrimStart('#');
            if (hex.Length == 6) hex += "FF";
            if (hex.Length != 8 || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float time => (float)UnityPlayer.clock;
        public static float deltaTime { get; internal set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8 }

    public static class Application
    {
        /// <summary>
        /// A fixed value, unlike Unity, so any check of the platform takes the iPhone path.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Sets the flag that ends Program's command loop instead of ending the process.
        /// </summary>
        public static void Quit() { UnityPlayer.quit = true; UnityPlayer.Print("application quit"); }
        public static void OpenURL(string url) => UnityPlayer.Print("open URL: " + url);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => UnityPlayer.Print(message.ToString());
        public static void LogError(object message) => UnityPlayer.Print("error: " + message);
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first active camera, not the one tagged MainCamera as in Unity.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        // The stand-in screen maps 1:1 onto the world plane.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Reads any file named path.* under a Resources folder beside the program and returns
            // it as a TextAsset, whatever type is asked for.
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    /// <summary>Kept as key=value lines in a small file, so that values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        // Where the file is kept; setting it drops what was read, so the next read is from the file.
        public static string path { get => file; set { file = value; values = null; } }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Kept in memory until Save; unlike Unity, nothing is written when the program ends.
        /// </summary>
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { if (AudioListener.volume > 0) UnityPlayer.Print("sound: " + clip.name); }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public int sortingOrder;
        internal override string Seen => color.ToString();
    }

    public class ParticleSystem : Component
    {
        public void Play() => UnityPlayer.Print("particles: " + name);
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        /// <summary>
        /// A name not seen before gets the next number from 8 up, in order of first call, unlike
        /// Unity, which returns -1 for a layer that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName) =>
            layers.TryGetValue(layerName, out int l) ? l : layers[layerName] = 8 + layers.Count;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// this machine lacks: only the members that the game's scripts and the start call. It runs the
// scripts as the engine would: scenes made by the builders the host registers, lifecycle methods
// found by reflection, the hierarchy, Instantiate and deferred Destroy, coroutines, PlayerPrefs
// saved to a file and Resources loaded from placeholder files. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The player loop, as the host (the start, the tests) drives it: one frame lasts one fixed step.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static readonly List<string> Log = new List<string>();
        public static string Scene { get; private set; }
        /// <summary>Alpha of the last full-screen texture drawn (the fade).</summary>
        public static float Fade = 1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static double clock;
        static double fixedClock;
        static string pending;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; }

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(string name, Action build) { builders[name] = build; }

        internal static void Load(string name) { pending = name; }

        /// <summary>Takes an object made by a builder out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject go)
        {
            Forget(go);
            return go;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            double scaled = Step * Time.timeScale;
            clock += scaled;
            Time.time = (float)clock;
            foreach (var c in Live().Where(c => !c.started)) { c.started = true; Call(c, "Start"); }
            Time.deltaTime = Step;
            for (; fixedClock + Step <= clock + 1e-6; fixedClock += Step)
                foreach (var c in Live()) Call(c, "FixedUpdate");
            Time.deltaTime = (float)scaled;
            foreach (var c in Live()) Call(c, "Update");
            foreach (var r in routines.ToArray())
                if (r.resumeAt <= clock + 1e-6 && !r.owner.gameObject.destroyed && r.owner.gameObject.activeInHierarchy) Resume(r);
            foreach (var type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                foreach (var c in Live()) Call(c, "OnGUI");
            }
            // Unity calls OnDestroy here, and OnDisable and OnEnable on deactivation and
            // activation; this stub calls none of them.
            foreach (var go in doomed) { go.transform.SetParent(null); Forget(go); }
            doomed.Clear();
            if (pending != null) LoadPending();
        }

        static void LoadPending()
        {
            string name = pending;
            pending = null;
            foreach (var go in objects) go.destroyed = true;
            objects.Clear();
            components.Clear();
            routines.Clear();
            building = true;
            builders[name]();
            building = false;
            Scene = name;
            foreach (var go in objects.ToArray()) Wake(go);
            foreach (var c in Live()) Call(c, "OnLevelWasLoaded");
        }

        static Component[] Live() => components.Where(c => c.gameObject.activeInHierarchy).ToArray();

        static void Forget(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            components.RemoveAll(c => c.gameObject == go);
            foreach (var child in go.transform.children) Forget(child.gameObject);
        }

        /// <summary>Calls Awake on the components of an active object and its children that have not had it.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (var c in go.parts.Where(c => !c.awoken).ToArray()) { c.awoken = true; Call(c, "Awake"); }
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        static void Call(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Invoke(c, method);
        }

        /// <summary>Calls a script's method; what it throws is logged, as the engine does.</summary>
        public static void Invoke(object target, MethodInfo method, params object[] args)
        {
            // Unity logs an exception as an error with its stack trace; here it becomes one Log
            // line of type name and message.
            try { method.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            // Unity resumes a null yield on the next frame at any time scale; here anything but
            // WaitForSeconds waits one Step of scaled clock, so at Time.timeScale 0 it never
            // resumes.
            r.resumeAt = clock + (r.body.Current is WaitForSeconds wait ? wait.seconds : Step);
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>A copy with children, tags, components and their field values; references into the copied hierarchy point at the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            copy.name += "(Clone)";
            // Every instance field below MonoBehaviour or Component is copied, private ones
            // included, while Unity's Instantiate copies only serialized fields.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.parts.Where(c => !(c is Transform)))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> parts = new List<Component>();
        internal bool destroyed;                                   // out of the scene: destroyed, unloaded or a prefab

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform, not a RectTransform.
            transform = Attach(new RectTransform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => parts.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            Engine.Wake(this);
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            parts.Add(c);
            if (!destroyed) Engine.components.Add(c);
            return c;
        }

        /// <summary>The first active object with that name; a null name finds nothing.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => name != null && o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine to its first yield at once, then resumes it each frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Unity's SetParent keeps the world position by default by changing localPosition; here
        /// localPosition stays unchanged.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        /// <summary>An index past the end puts it last.</summary>
        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }
    }

    public class RectTransform : Transform { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }

        /// <summary>
        /// Unity's Vector2 == treats vectors a tiny distance apart as equal; this compares exactly.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object other) => other is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Max(0f, Math.Min(1f, value));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.Step;
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
        /// <summary>
        /// This uses System.Random, so a seed gives a different sequence from Unity's generator.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values; Unity reports the actual screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class GUI
    {
        public static Color color = new Color(1, 1, 1, 1);
        public static int depth;
        public static void DrawTexture(Rect position, Texture2D image) { Engine.Fade = color.a; }
    }

    public enum EventType { Repaint = 7, Layout = 8 }

    /// <summary>The GUI event that OnGUI is called for; each frame has a layout and a repaint event.</summary>
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.Add("" + message); }
    }

    /// <summary>Integer settings kept in memory; Save writes them to a file in the working folder, read back at the next launch.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        /// <summary>
        /// Unity also saves PlayerPrefs on quit; here only Save writes the file.
        /// </summary>
        static readonly Dictionary<string, int> values = System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Resources
    {
        /// <summary>An asset named after Resources/path.* beside the build, or null when there is none.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = new DirectoryInfo(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)));
            string name = Path.GetFileName(path);
            // Unity returns the loaded asset; here a matching file gives only a new empty object
            // with its name.
            return folder.Exists && folder.GetFiles(name + ".*").Length > 0 ? new T { name = name } : null;
        }
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool mute;
        public AudioClip clip;
        public void Play() { if (!mute) Debug.Log("sound " + clip.name); }
    }

    public class Animator : Component
    {
        /// <summary>Animation is the renderer's part: nothing plays here.</summary>
        public void SetBool(string name, bool value) { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;
        /// <summary>Held between 0 and 1.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>
        /// Unity resizes the RectTransform to the sprite's pixel size; this does nothing.
        /// </summary>
        public void SetNativeSize() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
    }
}

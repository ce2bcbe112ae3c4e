// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): objects, components, coroutines and a frame loop that
// the example and the tests drive, with the value types, GUI, input and assets that the plug-in calls.
// No physics and no rendering: a draw call records what was drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Removes a component, or a whole object with its children, calling OnDestroy on what was awake.</summary>
        public static void Destroy(Object obj)
        {
            // Everything goes at once, OnDestroy included, whereas Unity marks the object and
            // destroys it only after the current frame's update loop.
            if (obj == null)
                return;
            var parts = obj is GameObject go ? go.Tree().SelectMany(g => g.components).ToList() : new List<Component> { (Component) obj };
            foreach (var c in parts.Where(c => c.awoken))
                FrameLoop.Send(c, "OnDestroy");
            if (obj is GameObject root)
            {
                root.transform.SetParent(null);
                foreach (var g in root.Tree().ToList())
                {
                    g.destroyed = true;
                    GameObject.all.Remove(g);
                }
            }
            foreach (var c in parts)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject) target).persistent = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Copies an object with its components and children; references inside the copy point at the copy.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone((original as Component)?.gameObject ?? (GameObject) (Object) original, parent, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field but delegates is copied, private ones included, whereas
                    // Unity copies only serialized fields.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(pair.Key);
                        if (!(value is Delegate))
                            field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
                }
            }
            return (T) map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
                map[c] = copy.Attach((Component) Activator.CreateInstance(c.GetType()));
            foreach (var child in source.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            all.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Attach((Component) Activator.CreateInstance(type));
            if (activeInHierarchy)
                FrameLoop.Wake(c);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        /// <summary>This object and every object below it.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive = true) => !includeInactive && !activeInHierarchy
            ? Enumerable.Empty<GameObject>()
            : new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree(includeInactive)));
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            // The parent's rotation and scale are ignored, so the world position is the parent's
            // plus the local one, whereas Unity applies the parent's full transform.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>The player loop: the example and the tests play it a frame at a time.</summary>
    public static class FrameLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>One frame: Awake and Start where due, Update, OnGUI, then the coroutines.</summary>
        public static void Step()
        {
            // Only Awake, Start, Update and OnGUI are sent here, with OnDestroy coming from
            // Destroy. Unity also sends OnEnable, FixedUpdate, LateUpdate and others, and it calls
            // OnGUI once per GUI event rather than once a frame.
            Time.frameCount++;
            foreach (var c in Live())
            {
                Wake(c);
                if (!c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (var c in Live().Where(c => c.started))
                Send(c, "Update");
            GUI.drawn.Clear();
            foreach (var c in Live().Where(c => c.started))
                Send(c, "OnGUI");
            foreach (var co in coroutines.ToList())
                co.Step();
            coroutines.RemoveAll(co => co.done);
        }

        /// <summary>Loads a new scene: every object not kept by DontDestroyOnLoad goes.</summary>
        public static void NewScene()
        {
            foreach (var go in GameObject.all.Where(g => g.transform.parent == null && !g.persistent).ToList())
                Object.Destroy(go);
        }

        private static IEnumerable<MonoBehaviour> Live() => GameObject.all.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(c => !c.destroyed && c.enabled);

        internal static void Wake(Component c)
        {
            if (c.awoken)
                return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>A running coroutine: it goes on after Update each frame while its owner is active.</summary>
    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private readonly MonoBehaviour owner;
        private float wakeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            FrameLoop.coroutines.Add(this);
            Step();
        }

        internal void Step()
        {
            done |= owner == null;
            // An inactive owner only pauses the coroutine, which goes on once the object is active
            // again, whereas in Unity deactivating the object stops its coroutines for good.
            if (done || !owner.gameObject.activeInHierarchy || Time.time < wakeAt - 0.001f)
                return;
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var current = stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSecondsRealtime wait)
                    wakeAt = Time.time + wait.time;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float time;
        public WaitForSecondsRealtime(float time) => this.time = time;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, so frames and times are exact, whereas Unity measures deltaTime each
        /// frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 down => new Vector2(0f, -1f);
        public float magnitude => (float) Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1E-05f ? this / magnitude : zero;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1E-05f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 right => new Vector3(1f, 0f);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Prints no z and trims zeros, whereas Unity's Vector3.ToString prints all three
        /// components.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public static implicit operator Color32(Color c) => new Color32((byte) Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255), (byte) Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255), (byte) Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255), (byte) Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255));
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        public override string ToString() => $"(x:{x:0.##}, y:{y:0.##}, width:{width:0.##}, height:{height:0.##})";
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Pow(float f, float p) => (float) Math.Pow(f, p);
        public static float Sqrt(float f) => (float) Math.Sqrt(f);
        public static int CeilToInt(float f) => (int) Math.Ceiling(f);
        public static int RoundToInt(float f) => (int) Math.Round(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        /// <summary>Interpolates from <paramref name="from"/> to <paramref name="to"/>, eased at both ends.</summary>
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }

        /// <summary>Smooth value noise in 0..1.</summary>
        public static float PerlinNoise(float x, float y)
        {
            int ix = (int) Math.Floor(x), iy = (int) Math.Floor(y);
            float fx = SmoothStep(0f, 1f, x - ix), fy = SmoothStep(0f, 1f, y - iy);
            float Corner(int cx, int cy) => (uint) ((cx * 374761393 + cy * 668265263) * 1274126177) / (float) uint.MaxValue;
            float bottom = Corner(ix, iy) + (Corner(ix + 1, iy) - Corner(ix, iy)) * fx;
            float top = Corner(ix, iy + 1) + (Corner(ix + 1, iy + 1) - Corner(ix, iy + 1)) * fx;
            return bottom + (top - bottom) * fy;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float value => (float) random.NextDouble();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The game's assets: a path to each prefab that can be loaded, all of them kept asleep.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static GameObject holder;

        public static void Add(string path, GameObject asset)
        {
            if (holder == null)
            {
                holder = new GameObject("Resources");
                holder.SetActive(false);
                Object.DontDestroyOnLoad(holder);
            }
            asset.transform.SetParent(holder.transform);
            if (path != null)
                assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;

        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            GameObject.all.OfType<T>().Concat(GameObject.all.SelectMany(g => g.components.OfType<T>())).ToArray();
    }

    public enum TextureFormat { RGBA32 }
    public enum FilterMode { Bilinear }
    public enum TextureWrapMode { Clamp }

    public class Texture2D : Object
    {
        internal Color32[] pixels;
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
        public void SetPixels32(Color32[] colors) => pixels = colors;
        public Color32[] GetPixels32() => pixels;
        /// <summary>
        /// Does nothing here, whereas Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public static class ImageConversion
    {
        /// <summary>Takes the size from a PNG's header; false when the data is not a PNG.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Reads only the width and height, leaves the pixels as they were and refuses JPG,
            // whereas Unity decodes PNG or JPG data into the texture's pixels and size.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            int Read(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            tex.width = Read(16);
            tex.height = Read(20);
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        private MinMaxGradient startColor = new MinMaxGradient(Color.white, Color.white);
        private float startSizeMultiplier = 1f, startSpeedMultiplier = 1f;
        public MainModule main => new MainModule(this);

        /// <summary>Writes go straight through to the system, as Unity's modules do.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) => this.system = system;
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
            public float startSizeMultiplier { get => system.startSizeMultiplier; set => system.startSizeMultiplier = value; }
            public float startSpeedMultiplier { get => system.startSpeedMultiplier; set => system.startSpeedMultiplier = value; }
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys.ToArray();
            this.alphaKeys = alphaKeys.ToArray();
        }
    }

    public class LineRenderer : Renderer
    {
        private Gradient gradient = new Gradient();

        /// <summary>A copy each way, as in Unity: a change shows only once it is set back.</summary>
        public Gradient colorGradient
        {
            get => Copy(gradient);
            set => gradient = Copy(value);
        }

        private static Gradient Copy(Gradient source)
        {
            var copy = new Gradient();
            copy.SetKeys(source.colorKeys, source.alphaKeys);
            return copy;
        }
    }

    public enum KeyCode { None, R }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();
        private static int clickFrame = -1;
        internal static Vector2 clickAt;

        /// <summary>True in the frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int frame) && frame == Time.frameCount;
        public static void Press(KeyCode key) => pressed[key] = Time.frameCount + 1;

        /// <summary>A click at a screen point (GUI coordinates) that the next frame's GUI sees.</summary>
        public static void Click(Vector2 point)
        {
            clickAt = point;
            clickFrame = Time.frameCount + 1;
        }

        internal static bool clicked => clickFrame == Time.frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, whereas Unity reports the current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum TextAnchor { MiddleCenter }
    public enum FontStyle { Normal, Bold }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontStyle = other.fontStyle;
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle();
    }

    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        public static GUISkin skin = new GUISkin();
        public static bool enabled = true;

        /// <summary>What OnGUI drew in the last frame, a line a control.</summary>
        public static IReadOnlyList<string> Drawn => drawn;

        public static void Label(Rect position, string text, GUIStyle style) => drawn.Add($"label \"{text}\" {position}");

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            drawn.Add($"button \"{text}\" {position}{(enabled ? "" : " disabled")}");
            return enabled && Input.clicked && position.Contains(Input.clickAt);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public bool preserveAspect, raycastTarget = true;
    }
}

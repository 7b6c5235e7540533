// Stand-in for the engine's services (UnityEngine): time, input, application, screen, logging,
// player prefs, resources, camera, physics raycasts, renderers, assets, audio, GL and WWW.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float realtimeSinceStartup;
        public static int frameCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public float pressure;
    }

    public static class Input
    {
        internal static Touch? next;
        internal static bool nextMouse;
        internal static readonly List<KeyCode> nextKeys = new List<KeyCode>();
        static Touch? touch;
        static bool mouseDown;
        static readonly List<KeyCode> keys = new List<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always false here, whereas Unity reports true on devices that can sense touch pressure.
        /// </summary>
        public static bool touchPressureSupported { get { return false; } }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        /// <summary>
        /// The index is ignored and the one queued touch is returned, so with no touch this throws
        /// from Nullable.Value rather than giving Unity's out-of-range index error.
        /// </summary>
        public static Touch GetTouch(int index) { return touch.Value; }
        /// <summary>
        /// Only the left button (0) is ever reported down here, whereas Unity also reports buttons
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void BeginFrame()
        {
            touch = next;
            mouseDown = nextMouse;
            keys.AddRange(nextKeys);
            if (next.HasValue) mousePosition = next.Value.position;
            next = null;
            nextMouse = false;
            nextKeys.Clear();
        }
        internal static void EndFrame() { touch = null; mouseDown = false; keys.Clear(); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, French = 14, Japanese = 22, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Application
    {
        public static string dataPath = ".";
        public static string persistentDataPath = ".";
        public static int targetFrameRate;
        /// <summary>
        /// Fixed to Android here unless reassigned, whereas Unity reports the platform that is
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability
        {
            get { return Engine.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
        /// <summary>The machine's own culture (LC_ALL, LC_MESSAGES, LANG); English where unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                System.Globalization.CultureInfo c = System.Globalization.CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "zh": return c.Name == "zh-Hant" || c.Parent.Name == "zh-Hant" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.English;
                }
            }
        }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndexOf(name)); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        public static void Quit() { Engine.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields with a fixed 750 by 1334 size here, whereas in Unity the screen size is
        /// read-only and follows the real window or display.
        /// </summary>
        public static int width = 750;
        public static int height = 1334;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, and only in memory for this process, so nothing is written to disk,
        /// unlike Unity, where prefs last between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Text files under dataPath/Resources, found by their name without extension.
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".txt", ".json", ".bytes", ".csv" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
        /// <summary>
        /// The operation is returned already done, whereas Unity's unload can finish over later
        /// frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene = -1;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class WWW : IDisposable
    {
        public readonly string url;
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// The file is read in the constructor, so this is always true, whereas Unity's WWW loads
        /// in the background and is not done at first.
        /// </summary>
        public bool isDone { get { return true; } }

        // Only file:// addresses can be read: there is no network here.
        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (!url.StartsWith("file://")) throw new IOException("only file:// addresses can be read");
                bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e) { error = e.Message; text = string.Empty; }
        }
        public void Dispose() { }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>
        /// Every camera is treated as orthographic and unrotated, looking along +z, with the
        /// orthographic flag and the camera's rotation ignored; Unity uses both.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float unit = orthographicSize / (Screen.height / 2f);
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float unit = orthographicSize / (Screen.height / 2f);
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
            return new Ray(new Vector3(w.x, w.y, transform.position.z), new Vector3(0, 0, 1));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics
    {
        // Casts along the camera's view axis (+z) against the world boxes of active colliders.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // The ray's direction is ignored and only BoxColliders are tested, so a ray starting
            // inside a box hits it at distance 0, whereas Unity does not report colliders that
            // contain the ray's origin.
            hit = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Engine.All(false))
                foreach (BoxCollider c in go.GetComponents<BoxCollider>())
                {
                    if (!c.enabled) continue;
                    Vector3 center = go.transform.TransformPoint(c.center);
                    Vector3 s = go.transform.lossyScale;
                    Vector3 half = new Vector3(Mathf.Abs(c.size.x * s.x), Mathf.Abs(c.size.y * s.y), Mathf.Abs(c.size.z * s.z)) * 0.5f;
                    if (Mathf.Abs(ray.origin.x - center.x) > half.x || Mathf.Abs(ray.origin.y - center.y) > half.y) continue;
                    float d = center.z - half.z - ray.origin.z;
                    if (center.z + half.z < ray.origin.z || (found && d >= hit.distance)) continue;
                    hit = new RaycastHit { collider = c, distance = Mathf.Max(0, d), point = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + Mathf.Max(0, d)) };
                    found = true;
                }
            return found;
        }
    }

    public static class Physics2D
    {
        // With a zero direction this finds the active box that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored here, so only the origin point is tested, and the first box
            // found is returned, not the nearest along the cast as in Unity.
            foreach (GameObject go in Engine.All(false))
                foreach (BoxCollider2D c in go.GetComponents<BoxCollider2D>())
                {
                    if (!c.enabled) continue;
                    Vector3 center = go.transform.TransformPoint(c.offset);
                    Vector3 s = go.transform.lossyScale;
                    if (Mathf.Abs(origin.x - center.x) <= Mathf.Abs(c.size.x * s.x) / 2 && Mathf.Abs(origin.y - center.y) <= Mathf.Abs(c.size.y * s.y) / 2)
                        return new RaycastHit2D { collider = c, point = origin };
                }
            return new RaycastHit2D();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format and mipmap arguments are ignored, so pixels are always stored as Color
        /// values.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        // There is no renderer: the screen read is blank (black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    pixels[(y + destY) * width + x + destX] = Color.black;
        }
        public void Apply() { }
        /// <summary>
        /// Only 8-bit RGB is encoded (colour type 2), so alpha is dropped, whereas Unity keeps
        /// alpha for textures that have it.
        /// </summary>
        public byte[] EncodeToPNG() { return Png.Encode(width, height, pixels); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "sprite" : texture.name };
        }
    }

    public class AudioClip : Object { }
    public class Font : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only the flag is set and no sound plays, so isPlaying stays true until Stop, unlike
        /// Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// A shader is returned for any name, whereas Unity returns null when no shader of that
        /// name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetInt(string name, int value) { ints[name] = value; }
        public bool SetPass(int pass) { return true; }
    }

    // The renderer stand-in: it counts the vertices drawn in the current frame and keeps no picture.
    public static class GL
    {
        public const int LINES = 1;
        public static int VerticesThisFrame { get; private set; }
        internal static void BeginFrame() { VerticesThisFrame = 0; }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { VerticesThisFrame++; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }
    public class DisallowMultipleComponent : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class SerializeField : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public abstract class PropertyAttribute : Attribute { }

    static class Png
    {
        public static byte[] Encode(int width, int height, Color[] pixels)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(Byte(c.r)); raw.WriteByte(Byte(c.g)); raw.WriteByte(Byte(c.b));
                }
            }
            MemoryStream z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width); BigEndian(header, 4, height);
            header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte Byte(float v) { return (byte)Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255); }
        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xffffffff;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4];
            BigEndian(c, 0, (int)~crc);
            s.Write(c, 0, 4);
        }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
    public enum CullMode { Off = 0, Front = 1, Back = 2 }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is switched at the end of a frame in which activation is allowed.
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = Engine.SceneIndexOf(name), progress = 0.9f };
            Engine.pendingLoad = op;
            return op;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        /// <summary>
        /// Always false here, since nothing is hit-tested, so checks for a pointer over UI never
        /// succeed as they can in Unity.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly System.Collections.Generic.List<System.Action<T>> listeners = new System.Collections.Generic.List<System.Action<T>>();
        public void AddListener(System.Action<T> call) { listeners.Add(call); }
        public void Invoke(T value) { foreach (var l in listeners.ToArray()) l(value); }
    }
}

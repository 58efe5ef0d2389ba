// Stand-in for the engine's services and components: Time, Input, Debug, Application, Screen,
// PlayerPrefs (a real store in a file), Resources (the Resources/ folder), WWW (HTTP through
// HttpClient), cameras, renderers, audio, particles, animators with animation events, 2D colliders
// and raycasts, and the Android bridge (records and prints each call; used only on Android).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>1/60 s of game time times timeScale.</summary>
        public static float deltaTime => Host.Delta;
        public static float smoothDeltaTime => Host.Delta;
        public static float unscaledDeltaTime => 1f / 60f;
    }

    public enum KeyCode { Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, R }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _prev = new HashSet<KeyCode>();
        internal static readonly List<Touch> _touches = new List<Touch>();
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_prev.Contains(key);
        public static int touchCount => _touches.Count;
        public static Touch GetTouch(int index) => _touches[index];
        /// <summary>Host side: the screen points touched now (none clears them).</summary>
        public static void SetTouches(params Vector2[] points)
        {
            _touches.Clear();
            foreach (var p in points) _touches.Add(new Touch { position = p });
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        /// <summary>Nothing is drawn here: there is no renderer.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
        /// <summary>Writes the address; nothing is opened.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>Calls OnApplicationQuit and ends the host's loop.</summary>
        public static void Quit() => Host.Quit();
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _data;
        /// <summary>The file the store lives in (PLAYERPREFS_PATH, else playerprefs.json in the working folder).</summary>
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        static Dictionary<string, JsonElement> Data =>
            _data ??= File.Exists(FilePath) && new FileInfo(FilePath).Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();

        static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        /// <summary>Host side: forget the loaded copy so the file is read again (a restart).</summary>
        public static void Reload() => _data = null;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>Host side: an asset (such as a prefab) that Load finds under this path.</summary>
        public static void Register(string path, Object asset) => _assets[path] = asset;

        public static Object Load(string path)
        {
            if (_assets.TryGetValue(path, out var a)) return a;
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset { _name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>Sprites: one per PNG file in the folder, in name order.</summary>
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            var dir = Path.Combine(Root, folder);
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(f =>
            {
                var tex = Texture2D.FromPng(File.ReadAllBytes(f));
                var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s._name = Path.GetFileNameWithoutExtension(f);
                return (T)(Object)s;
            }).ToArray();
        }
    }

    /// <summary>A real HTTP GET through HttpClient, via http_proxy when set.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        // A client per request: HttpClient reads http_proxy only once per process, so a proxy set
        // (or changed) after the first request would otherwise be ignored.
        static HttpClient NewClient()
        {
            var proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            bool use = !string.IsNullOrEmpty(proxy);
            return new HttpClient(new HttpClientHandler { UseProxy = use, Proxy = use ? new System.Net.WebProxy(proxy) : null }) { Timeout = TimeSpan.FromSeconds(20) };
        }
        readonly Task _task;
        byte[] _bytes;
        string _error;

        public WWW(string url)
        {
            _task = Task.Run(async () =>
            {
                try
                {
                    using var client = NewClient();
                    var r = await client.GetAsync(url);
                    _bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception ex) { _error = ex.Message; }
            });
        }

        /// <summary>Blocks until the download ends, so a frame that waits on it is repeatable.</summary>
        internal bool Wait() { _task.Wait(); return true; }
        public string error { get { Wait(); return _error; } }
        public byte[] bytes { get { Wait(); return _bytes ?? new byte[0]; } }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.FromPng(bytes);
        /// <summary>Lets go of the downloaded bytes once the download has ended.</summary>
        public void Dispose() { Wait(); _bytes = null; }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Size from the PNG header (8 by 8 when the data is no PNG, like the engine's error texture).</summary>
        internal static Texture2D FromPng(byte[] png)
        {
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return new Texture2D(8, 8);
            int Be(int i) => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
            return new Texture2D(Be(16), Be(20));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; _name = source._name; }
    }

    public class Renderer : Behaviour
    {
        Material _material;
        public int sortingOrder;
        /// <summary>Each renderer gets its own material on first use, as in the engine.</summary>
        public Material material => _material ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => Host.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    /// <summary>A UI canvas; in screen-space overlay, UI positions are screen pixels.</summary>
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    /// <summary>Plain rectangle math on RectTransforms positioned in screen pixels.</summary>
    public static class RectTransformUtility
    {
        static Rect ScreenRect(RectTransform rt)
        {
            var s = rt.lossyScale;
            var size = new Vector2(rt.sizeDelta.x * s.x, rt.sizeDelta.y * s.y);
            var p = rt.position;
            return new Rect(p.x - rt.pivot.x * size.x, p.y - rt.pivot.y * size.y, size.x, size.y);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) => ScreenRect(rect).Contains(screenPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { _name = name; this.length = length; }
    }

    /// <summary>Plays nothing aloud: a clip is "playing" for its length of real (unscaled) time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        double _end = -1;
        public bool isPlaying => _end > Host.UnscaledTime;
        public void Play() => _end = Host.UnscaledTime + (clip?.length ?? 0);
        public void Stop() => _end = -1;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>Particles advance on scaled time while playing; Simulate advances them by hand and stops them.</summary>
    public class ParticleSystem : Component
    {
        public float time;
        public bool isPlaying = true;
        internal void Tick(float dt) { if (isPlaying) time += dt; }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) time = 0;
            time += t;
            isPlaying = false;
        }
    }

    /// <summary>Keeps the current state; the host gives states events (time, method) sent to the object once the state has played that long.</summary>
    public class Animator : Behaviour
    {
        public string defaultState = "";
        public Dictionary<string, List<(float time, string method)>> events = new Dictionary<string, List<(float, string)>>();
        public string state { get; private set; } = "";
        public float stateTime { get; private set; }
        float _last;

        public void AddEvent(string state, float time, string method)
        {
            if (!events.ContainsKey(state)) events[state] = new List<(float, string)>();
            events[state].Add((time, method));
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            _last = -1;
        }

        /// <summary>Plays the state from normalizedTime 0, as a restart; the layer is not kept.</summary>
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);

        internal override void EngineEnable() => Play(defaultState != "" ? defaultState : state);

        internal void Tick(float dt)
        {
            if (_last < 0) { _last = 0; FireBetween(-1, 0); }
            var from = stateTime;
            stateTime += dt;
            FireBetween(from, stateTime);
        }

        void FireBetween(float from, float to)
        {
            if (!events.TryGetValue(state, out var list)) return;
            var s = state;
            foreach (var e in list.ToArray())
                if (e.time > from && e.time <= to && s == state && _go.activeInHierarchy) SendMessage(e.method);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center, Half;
        internal float Radius = -1;

        /// <summary>Takes the collider's place and size in the world (before overlap tests and casts).</summary>
        internal void Measure()
        {
            Center = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            Measure(new Vector2(Math.Abs(s.x), Math.Abs(s.y)));
        }

        internal virtual void Measure(Vector2 scale) { }

        internal bool Overlaps(Collider2D o)
        {
            if (Radius >= 0 && o.Radius >= 0) return (Center - o.Center).magnitude < Radius + o.Radius;
            if (Radius >= 0 || o.Radius >= 0)
            {
                var circle = Radius >= 0 ? this : o; var box = Radius >= 0 ? o : this;
                var d = circle.Center - box.Center;
                var near = new Vector2(Mathf.Clamp(d.x, -box.Half.x, box.Half.x), Mathf.Clamp(d.y, -box.Half.y, box.Half.y));
                return (d - near).magnitude < circle.Radius;
            }
            var dd = Center - o.Center;
            return Math.Abs(dd.x) < Half.x + o.Half.x && Math.Abs(dd.y) < Half.y + o.Half.y;
        }

        /// <summary>Distance along the ray where it enters this collider (0 when it starts inside), or -1.</summary>
        internal float Cast(Vector2 origin, Vector2 dir, float distance)
        {
            var p = origin - Center;
            if (Radius >= 0)
            {
                float b = p.x * dir.x + p.y * dir.y, c = p.sqrMagnitude - Radius * Radius;
                if (c <= 0) return 0;
                float disc = b * b - c;
                if (disc < 0) return -1;
                float t = -b - Mathf.Sqrt(disc);
                return t >= 0 && t <= distance ? t : -1;
            }
            float tMin = 0, tMax = distance;
            for (int axis = 0; axis < 2; axis++)
            {
                float pa = axis == 0 ? p.x : p.y, da = axis == 0 ? dir.x : dir.y, h = axis == 0 ? Half.x : Half.y;
                if (Math.Abs(da) < 1e-9f) { if (Math.Abs(pa) > h) return -1; continue; }
                float t1 = (-h - pa) / da, t2 = (h - pa) / da;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void Measure(Vector2 scale) => Half = new Vector2(size.x * scale.x / 2, size.y * scale.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override void Measure(Vector2 scale) => Radius = radius * Math.Max(scale.x, scale.y);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>Every enabled collider the segment from origin along direction for distance crosses, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) => Host.RaycastAll(origin, direction, distance);
    }

    /// <summary>Gizmos are editor drawings; there is no editor or renderer here, so they draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// Stand-in for a Java object on the Android side (the activity and its ad SDK): records and
    /// prints each call; runOnUiThread runs its runnable; static fields read as their defaults.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made through the bridge: class, method and arguments.</summary>
        public static readonly List<(string cls, string method, object[] args)> Calls = new List<(string, string, object[])>();
        internal static readonly AndroidJavaObject Activity = new AndroidJavaObject("currentActivity");
        protected readonly string _class;

        public AndroidJavaObject(string className, params object[] args) { _class = className; }

        object Record(string method, object[] args)
        {
            Calls.Add((_class, method, args));
            Console.WriteLine("Android " + _class + "." + method + "(" + string.Join(", ", args) + ")");
            if (method == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable r) r();
            return null;
        }

        public void Call(string method, params object[] args) => Record(method, args);
        public T Call<T>(string method, params object[] args) { Record(method, args); return default; }

        public T CallStatic<T>(string method, params object[] args)
        {
            Record(method, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(_class + "." + method) : default;
        }

        /// <summary>What the object stands for: its class name.</summary>
        public override string ToString() => _class;

        public T GetStatic<T>(string field) =>
            field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)Activity : default;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Stand-in for Unity's core API (not the real engine): Application, Time, Debug, PlayerPrefs, Resources, math types,
// assets, audio, WWW, JsonUtility and the Android bridge — only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    /// <summary>The values are set by the host (player or test), as the device would.</summary>
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath
        {
            get { return dataPath; }
            // Unity's persistentDataPath is read-only. Setting it here also drops the loaded
            // PlayerPrefs, so the next read comes from the file in the new folder.
            set { dataPath = value; PlayerPrefs.Unload(); }
        }
        /// <summary>
        /// Only logs the address, whereas Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Log("url", url); }
        /// <summary>The switch happens at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        /// <summary>
        /// Switches exactly like LoadLevel and returns nothing. Unity's version returns an
        /// AsyncOperation and loads in the background.
        /// </summary>
        public static void LoadLevelAsync(string name) { Engine.pendingScene = name; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log("log", message + string.Empty); }
        public static void LogError(object message) { Host.Log("error", message + string.Empty); }
    }

    /// <summary>Kept in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        internal static void Unload() { values = null; }
        /// <summary>
        /// Rewrites the whole file on every set. Unity keeps changes in memory until Save is called
        /// or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteAll()
        {
            values = new Dictionary<string, JsonElement>();
            if (System.IO.File.Exists(File)) System.IO.File.Delete(File);
        }
    }

    /// <summary>The Resources folder: .prefab (plain text) → GameObject template, .xml/.txt → TextAsset,
    /// .png → Sprite, .wav → AudioClip. A template is not live: no lifecycle until instantiated.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(Host.ResourcesPath, path);
                string name = Path.GetFileName(path);
                if (System.IO.File.Exists(file + ".prefab")) asset = Engine.Parse(System.IO.File.ReadAllText(file + ".prefab"))[0];
                else if (System.IO.File.Exists(file + ".xml")) asset = new TextAsset { name = name, text = System.IO.File.ReadAllText(file + ".xml") };
                else if (System.IO.File.Exists(file + ".txt")) asset = new TextAsset { name = name, text = System.IO.File.ReadAllText(file + ".txt") };
                else if (System.IO.File.Exists(file + ".png")) asset = new Sprite { name = name };
                else if (System.IO.File.Exists(file + ".wav")) asset = new AudioClip { name = name };
                cache[path] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class TextAsset : Object { public string text; }
    public class Sprite : Object { }
    public class Material : Object { }
    public class GUISkin : Object { }
    public class AudioClip : Object { }

    /// <summary>Logs what plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { Host.Log("sound", "music " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : string.Empty)); }
        /// <summary>
        /// Does nothing here, whereas Unity stops the playing clip.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { Host.Log("sound", c == null ? "(none)" : c.name); }
    }

    /// <summary>HTTP GET; a coroutine that yields it resumes once it is done.</summary>
    public class WWW
    {
        /// <summary>
        /// Every request times out after ten seconds here. Unity's WWW has no such limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> task;
        public WWW(string url) { task = client.GetStringAsync(url); }
        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return task.IsCompletedSuccessfully ? task.Result : string.Empty; } }
        public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
    }

    /// <summary>The device: calls are logged and answered with nothing (no device here).</summary>
    public class AndroidJavaObject
    {
        protected string javaName;
        public AndroidJavaObject(string className, params object[] args) { javaName = className; }
        public void Call(string method, params object[] args) { Host.Log("device", javaName + "." + method + "(" + string.Join(", ", args) + ")"); }
        /// <summary>
        /// Always returns default(T), which is null, 0 or false, whereas Unity returns the Java
        /// method's result.
        /// </summary>
        public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
        public T GetStatic<T>(string field)
        {
            // Only a request for an AndroidJavaObject yields a value: a new object named after the
            // field path. Every other type gets default(T), whereas Unity reads the real static
            // field.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + field) : default(T);
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Compares coordinates exactly here. Unity's == treats vectors as equal when they are
        /// closer than about 1e-5.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>Holds its Euler angles (0..360), which is all the scripts use.</summary>
    public struct Quaternion
    {
        Vector3 euler;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) }; }
        public static Quaternion Euler(Vector3 v) { return Euler(v.x, v.y, v.z); }
        public Vector3 eulerAngles { get { return euler; } }
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }
}

// Stand-in for the Unity engine's services: Time (simulated frames of 1/60 s), Input (set by the host),
// PlayerPrefs (in memory), Resources (text files under Resources/, art as blank placeholders),
// Application, Debug, Screen, SceneManager, JsonUtility (handed on to System.Text.Json), Physics data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Unlike Unity, timeSinceLevelLoad does not restart on a scene load, fixedTime does not
        /// step by fixedDeltaTime, and smoothDeltaTime is not smoothed; all three just read the
        /// frame clock.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            unscaledTime += FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
        }
        internal static void ResetClock() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
    }

    /// <summary>Input as the host sets it: keys and buttons go down for one frame (then up), axes hold their value.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> heldB = new HashSet<string>(), downB = new HashSet<string>(), upB = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey => held.Count > 0 || heldB.Count > 0;
        public static bool anyKeyDown => down.Count > 0 || downB.Count > 0;
        public static int touchCount => 0;

        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
        public static void PressButton(string b) { downB.Add(b); heldB.Add(b); }
        public static void SetAxis(string a, float v) { axes[a] = v; }
        internal static void EndFrame()
        {
            up.Clear(); upB.Clear();
            foreach (var k in down) { held.Remove(k); up.Add(k); }
            foreach (var b in downB) { heldB.Remove(b); upB.Add(b); }
            down.Clear(); downB.Clear();
        }
        internal static void ResetAll() { held.Clear(); down.Clear(); up.Clear(); heldB.Clear(); downB.Clear(); upB.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetKeyDown(string k) => GetKeyDown(ParseKey(k));
        public static bool GetKey(string k) => GetKey(ParseKey(k));
        public static bool GetKeyUp(string k) => GetKeyUp(ParseKey(k));
        public static bool GetButtonDown(string b) => downB.Contains(b);
        public static bool GetButton(string b) => heldB.Contains(b);
        public static bool GetButtonUp(string b) => upB.Contains(b);
        /// <summary>
        /// An axis the host never set reads 0 here, where Unity throws for an axis that is not set
        /// up; GetAxisRaw keeps only the sign, so 0.4 reads as 1.
        /// </summary>
        public static float GetAxis(string a) => axes.TryGetValue(a, out var v) ? v : 0;
        public static float GetAxisRaw(string a) => Math.Sign(GetAxis(a));
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        static KeyCode ParseKey(string k)
        {
            k = k.Trim();
            if (k.Length == 1 && char.IsLetterOrDigit(k[0])) return char.IsDigit(k[0]) ? KeyCode.Alpha0 + (k[0] - '0') : (KeyCode)char.ToLower(k[0]);
            switch (k.ToLower()) { case "escape": return KeyCode.Escape; case "space": return KeyCode.Space; case "return": case "enter": return KeyCode.Return; case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow; case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow; }
            // An unknown key name gives KeyCode.None, which is never held, so the query is false;
            // Unity throws an ArgumentException instead.
            return Enum.TryParse(k, true, out KeyCode kc) ? kc : KeyCode.None;
        }
    }

    /// <summary>Saved settings, kept in memory for the life of the engine (a new Host starts empty).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static IReadOnlyDictionary<string, object> All => store;
        public static void SetInt(string k, int v) => store[k] = v;
        public static void SetFloat(string k, float v) => store[k] = v;
        public static void SetString(string k, string v) => store[k] = v;
        public static int GetInt(string k, int d = 0) => store.TryGetValue(k, out var v) && v is int i ? i : d;
        public static float GetFloat(string k, float d = 0) => store.TryGetValue(k, out var v) && v is float f ? f : d;
        public static string GetString(string k, string d = "") => store.TryGetValue(k, out var v) && v is string s ? s : d;
        public static bool HasKey(string k) => store.ContainsKey(k);
        public static void DeleteKey(string k) => store.Remove(k);
        public static void DeleteAll() => store.Clear();
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>The folder of text resources: Resources/ beside the running program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static string TextFile(string path)
        {
            if (!Directory.Exists(Root)) return null;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem && (f.EndsWith(".txt") || f.EndsWith(".json") || f.EndsWith(".bytes")));
        }
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
            Object o = null;
            string file = TextFile(path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            else if (file == null && type != typeof(TextAsset) && type != typeof(GameObject) && typeof(Object).IsAssignableFrom(type))
            {
                // Art is not shipped: a blank placeholder named by its path. Untyped loads of art are materials.
                o = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Material) : type, true);
                o.name = path;
            }
            if (o != null) cache[(path, type)] = o;
            return o;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object m) => Engine.Print("[log] " + m);
        public static void LogFormat(string f, params object[] a) => Log(string.Format(f, a));
        public static void LogWarning(object m) => Engine.Print("[warning] " + m);
        public static void LogWarningFormat(string f, params object[] a) => LogWarning(string.Format(f, a));
        public static void LogError(object m) { Engine.Errors.Add(m?.ToString()); Engine.Print("[error] " + m); }
        public static void LogErrorFormat(string f, params object[] a) => LogError(string.Format(f, a));
        public static void LogException(Exception e) => Engine.LogException(e);
        public static void Log(object m, Object context) => Log(m);
        public static void LogWarning(object m, Object context) => LogWarning(m);
        public static void LogError(object m, Object context) => LogError(m);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
        public static void Assert(bool c) { if (!c) LogError("Assertion failed"); }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static void Quit() => Engine.Quit();
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = 60;
        public static bool runInBackground { get; set; }
        public static string persistentDataPath => Path.GetTempPath();
        public static string dataPath => AppContext.BaseDirectory;
        public static string loadedLevelName => Engine.ActiveScene;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        public static void OpenURL(string url) => Engine.Print("[url] " + url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static float dpi => 96;
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// progress is only ever 0 or 1 here, with none of the intermediate values Unity reports.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public properties, which Unity's JsonUtility
        /// skips.
        /// </summary>
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object o) => o == null ? "" : JsonSerializer.Serialize(o, o.GetType(), opts);
        public static string ToJson(object o, bool pretty) => o == null ? "" : JsonSerializer.Serialize(o, o.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty });
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opts);
        public static object FromJson(string json, Type t) => JsonSerializer.Deserialize(json, t, opts);
        public static void FromJsonOverwrite(string json, object o)
        {
            var src = JsonSerializer.Deserialize(json, o.GetType(), opts);
            // Every public field is replaced, so a field absent from the JSON takes the value a
            // fresh instance has; Unity leaves such fields as they were.
            foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(o, f.GetValue(src));
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// An unknown name gets a layer from 8 to 31 taken from the string's hash, where Unity
        /// returns -1; .NET randomizes string hashes per process, so the number can differ between
        /// runs.
        /// </summary>
        public static int NameToLayer(string n) { int i = Array.IndexOf(names, n); return i >= 0 ? i : 8 + Math.Abs(n.GetHashCode() % 24); }
        public static string LayerToName(int l) => l < names.Length ? names[l] : "";
        public static int GetMask(params string[] ns) => ns.Aggregate(0, (m, n) => m | (1 << NameToLayer(n)));
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => 0;
        public bool isLoaded => true;
    }
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    /// <summary>Scene loads by name, resolved by the host's scene registry; deferred to the end of the frame as in Unity.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string name) => Engine.RequestScene(name, null);
        /// <summary>
        /// The mode is ignored: an Additive load is requested the same way as a Single one.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => LoadScene(name);
        public static AsyncOperation LoadSceneAsync(string name) { var op = new AsyncOperation(); Engine.RequestScene(name, op); return op; }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => LoadSceneAsync(name);
    }
}

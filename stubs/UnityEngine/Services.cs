// Stand-in for the game engine's (UnityEngine) services: Debug, PlayerPrefs, Resources, JsonUtility, Input, Application, Screen, Handheld, Android bridge, WWW, asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where the log goes (standard output by default; the tests may collect it).</summary>
        public static Action<LogType, string> Sink = (t, m) => Console.WriteLine(t == LogType.Log ? m : "[" + t + "] " + m);
        public static bool isDebugBuild => true;
        public static void Log(object message) => Sink(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Sink(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Sink(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Sink(LogType.Exception, e?.ToString());
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
        /// <summary>
        /// Both overloads log a failed check as LogType.Error here, while Unity logs it as
        /// LogType.Assert.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
    }

    /// <summary>Saved settings, kept as a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JToken> Data
        {
            get
            {
                if (data != null) return data;
                data = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>()
                    : new Dictionary<string, JToken>();
                return data;
            }
        }
        /// <summary>Forgets what was read, so the file is read again (after Application.persistentDataPath changes).</summary>
        public static void Reload() { data = null; }
        /// <summary>
        /// Every set writes the file at once, while Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, JToken v) { Data[key] = v; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue(value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Data.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) =>
            Data.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? v.Value<float>() : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Data.TryGetValue(key, out var v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        /// <summary>Every saved key and value, for the host's `prefs` command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() =>
            Data.OrderBy(k => k.Key, StringComparer.Ordinal).Select(k => new KeyValuePair<string, string>(k.Key, k.Value.ToString(Formatting.None)));
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
    }

    /// <summary>Loads text assets from the Resources folder beside the game's assembly (Resources/a/b.json for "a/b").</summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(TextAsset));
        public static Object Load(string path, Type type)
        {
            // Only text assets load here, and any other type gives null; Unity also loads prefabs,
            // textures and other assets by type.
            if (type != typeof(TextAsset) && type != typeof(Object)) return null;
            var dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>JSON of an object's public and [SerializeField] fields, as the engine writes it.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        class FieldsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            /// <summary>
            /// Nested types need no [Serializable] here, while Unity's JsonUtility skips fields
            /// whose type is not serializable.
            /// </summary>
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type t) =>
                t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                 .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), true))
                 .Cast<System.Reflection.MemberInfo>().ToList();
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo m, MemberSerialization ms)
            {
                var p = base.CreateProperty(m, ms); p.Readable = p.Writable = true; return p;
            }
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);
        public static void FromJsonOverwrite(string json, object target) => JsonConvert.PopulateObject(json, target, settings);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End = 279, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>Pointer and key state, set by the host before a frame (SetPointer/SetKey) and read by the game.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        static Vector3 mouse, lastMouse;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        public static bool anyKey => held.Count > 0 || mouseHeld;
        public static bool anyKeyDown => down.Count > 0 || mouseDown;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetKey(string name) => Enum.TryParse<KeyCode>(name, true, out var k) && GetKey(k);
        public static bool GetKeyUp(string name) => Enum.TryParse<KeyCode>(name, true, out var k) && GetKeyUp(k);
        /// <summary>
        /// Only button 0 ever reads as pressed, because the host gives a single pointer.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
        /// <summary>
        /// Always 0, with no check that the axis exists; Unity returns the axis value and throws
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => 0;
        /// <summary>
        /// The pointer counts as one touch while pressed and in the frame it is let go, whereas
        /// Unity on a desktop player reports no touches for the mouse.
        /// </summary>
        public static int touchCount => mouseHeld || mouseUp ? 1 : 0;
        public static Touch[] touches => touchCount == 0 ? Array.Empty<Touch>() : new[] { GetTouch(0) };
        public static Touch GetTouch(int index) => new Touch
        {
            position = mouse, deltaPosition = mouse - lastMouse, tapCount = 1,
            phase = mouseDown ? TouchPhase.Began : mouseUp ? TouchPhase.Ended : (mouse - lastMouse).sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary,
        };

        /// <summary>Host: the pointer (screen pixels) and whether it is pressed, for the next frame.</summary>
        public static void SetPointer(Vector3 screenPosition, bool pressed)
        {
            lastMouse = mouse; mouse = screenPosition;
            if (pressed && !mouseHeld) mouseDown = true;
            if (!pressed && mouseHeld) mouseUp = true;
            mouseHeld = pressed;
        }
        /// <summary>Host: a key pressed (held) or let go, for the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        /// <summary>Host: after a frame, the one-frame states (down/up) end.</summary>
        public static void EndFrame() { down.Clear(); up.Clear(); mouseDown = mouseUp = false; lastMouse = mouse; }
        public static void Reset() { held.Clear(); EndFrame(); mouseHeld = false; mouse = lastMouse = Vector3.zero; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian,
    }

    public static class Application
    {
        /// <summary>
        /// Fixed value, whatever machine runs the code.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = 60;
        public static string version => "1.0";
        public static string identifier => "game.collection";
        public static string productName => "Game";
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA") is string d && d.Length > 0 ? d : Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>The sandbox has no network to the outside; the host may set another state.</summary>
        /// <summary>Env NET_OFF=1 starts with the network off.</summary>
        public static NetworkReachability internetReachability { get; set; } =
            Environment.GetEnvironmentVariable("NET_OFF") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isQuitting { get; private set; }
        /// <summary>Raised by Quit, so the host can stop.</summary>
        public static event Action quitting;
        /// <summary>
        /// Nothing exits here: OnApplicationQuit is broadcast and the quitting event raised, so the
        /// host must stop, where Unity closes the player; the exit code of the overload below is
        /// dropped.
        /// </summary>
        public static void Quit()
        {
            if (isQuitting) return;
            isQuitting = true;
            Engine.Broadcast("OnApplicationQuit", null);
            Debug.Log("[app] quit");
            quitting?.Invoke();
        }
        public static void Quit(int exitCode) => Quit();
        /// <summary>
        /// Only logged; Unity opens the address in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[app] open url " + url);
        internal static void ResetState() { isQuitting = false; quitting = null; }
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi => 420;
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    /// <summary>The device's vibration: off-device it is only printed.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[device] vibrate");
    }

    /// <summary>The Android bridge: off-device every call is printed and answers the default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string method, params object[] args) => Debug.Log("[android] " + className + "." + method + "(" + string.Join(", ", args ?? Array.Empty<object>()) + ")");
        public T Call<T>(string method, params object[] args) { Call(method, args); return Default<T>(); }
        public void CallStatic(string method, params object[] args) => Call(method, args);
        /// <summary>The game's permissions are granted, as on a device where it was installed.</summary>
        public T CallStatic<T>(string method, params object[] args) { Call(method, args); return method == "selfPermissionGrand" ? (T)(object)true : Default<T>(); }
        public T Get<T>(string field) => Default<T>();
        public T GetStatic<T>(string field) => Default<T>();
        public void Set<T>(string field, T value) { }
        public void SetStatic<T>(string field, T value) { }
        static T Default<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(typeof(T).Name) : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }

    /// <summary>A web request. The sandbox has no network, so every request ends with an error.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public bool isDone => true;
        public string error => "no network";
        public string text => "";
        public byte[] bytes => Array.Empty<byte>();
        public override bool keepWaiting => false;
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(File.Exists(path) ? new AssetBundle { path = path } : null);
        string path;
        /// <summary>
        /// The request completes at once with a null asset, whatever the bundle holds; Unity loads
        /// the named asset.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest(null);
        public void Unload(bool unloadAllLoadedObjects) { }
    }
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle b) { assetBundle = b; Complete(); }
        public AssetBundle assetBundle { get; }
    }
    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object a) { asset = a; Complete(); }
        public Object asset { get; }
    }
}

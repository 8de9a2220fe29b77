// Stand-in for the Unity engine's services: Time, Input, PlayerPrefs, Resources, Application,
// Screen, RenderSettings, Debug, WWW and UnityWebRequest (real HTTP GETs), SceneManagement, and the
// Android bridge as a stand-in device. The host sets input and device state between frames.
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
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Holds only five keys, numbered 0 to 4, whereas Unity numbers keys by key code (Space is 32,
    /// Escape 27), so a KeyCode cast to int differs from Unity's.
    /// </summary>
    public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Any button name is accepted and reads false unless the host pressed it, unlike Unity,
        /// which throws an ArgumentException for a name not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Gives the host's value for one frame, else 0 for any name, whereas Unity throws for an
        /// axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        // ---- host side ----
        /// <summary>The left button (also "Fire1") goes down at a screen point.</summary>
        public static void HostPress(Vector3 point)
        {
            mousePosition = point;
            foreach (string b in new[] { "mouse0", "Fire1" }) { held.Add(b); down.Add(b); }
        }
        public static void HostMove(Vector3 point) => mousePosition = point;
        public static void HostRelease()
        {
            foreach (string b in new[] { "mouse0", "Fire1" }) { held.Remove(b); up.Add(b); }
        }
        public static void HostKeyDown(KeyCode key) => keysDown.Add(key);
        /// <summary>An axis value for the next frame only.</summary>
        public static void HostAxis(string name, float value) => axes[name] = value;
        /// <summary>The touches on the screen for the next frame.</summary>
        public static void HostTouches(params Touch[] current) => touches = current;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            keysDown.Clear();
            axes.Clear();
            touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll() => store = new Store();
        /// <summary>
        /// Nothing reaches the JSON file unless Save is called, while Unity also writes PlayerPrefs
        /// to storage when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>A host-registered asset, else a settings asset shipped as Resources/PATH.json naming its type in "$type".</summary>
        public static Object Load(string path)
        {
            if (Host.Assets.TryGetValue(path, out Object asset)) return asset;
            if (cache.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            string typeName = JsonDocument.Parse(json).RootElement.GetProperty("$type").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
            asset = (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
            asset.name = Path.GetFileName(path);
            return cache[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version { get; set; }
        public static string identifier { get; set; }
        /// <summary>Set by the host: the device's network state.</summary>
        public static NetworkReachability internetReachability { get; set; }
        public static int loadedLevel { get; internal set; }
        /// <summary>The device's browser: the last URL opened (host side).</summary>
        public static string HostOpenedURL { get; private set; }

        /// <summary>
        /// Only records the URL for the host, where Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => HostOpenedURL = url;
        public static void LoadLevel(int index) => Host.RequestLoad(index);
        public static void LoadLevel(string name) => Host.RequestLoad(IndexOf(name));
        public static AsyncOperation LoadLevelAsync(int index) => Host.RequestLoad(index);
        public static AsyncOperation LoadLevelAsync(string name) => Host.RequestLoad(IndexOf(name));
        static int IndexOf(string name) => Host.Scenes.FindIndex(s => s.name == name);

        internal static void Reset()
        {
            version = "1.0";
            identifier = "com.company.game";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            loadedLevel = 0;
            HostOpenedURL = null;
        }

        static Application() => Reset();
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        /// <summary>
        /// Only stores the value, while Unity rotates the screen to it.
        /// </summary>
        public static ScreenOrientation orientation { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    /// <summary>Real HTTP GETs. WEB_BASE_URL (e.g. http://127.0.0.1:PORT) replaces every URL's scheme and host.</summary>
    internal static class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        internal static async Task<(string text, string error)> Get(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) return ("", "Cannot resolve destination host");
            string baseUrl = Environment.GetEnvironmentVariable("WEB_BASE_URL");
            if (!string.IsNullOrEmpty(baseUrl)) url = baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
            try
            {
                using HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false);
                string text = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                return r.IsSuccessStatusCode ? (text, null) : (text, "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase);
            }
            catch (Exception)
            {
                return ("", "Cannot connect to destination host");
            }
        }

        /// <summary>A request sent in an earlier frame has its answer by this one.</summary>
        internal static bool Done(Task task, int frame)
        {
            // Waits on a request still pending once a later frame asks, so every request here is
            // done by the frame after it was sent, whereas Unity's isDone stays false without
            // blocking until the download ends.
            if (!task.IsCompleted && Time.frameCount > frame) task.Wait();
            return task.IsCompleted;
        }
    }

    public class WWW
    {
        readonly Task<(string text, string error)> task;
        readonly int frame = Time.frameCount;

        public WWW(string url) { task = Web.Get(url); }
        public bool isDone => Web.Done(task, frame);
        public string text => isDone ? task.Result.text : "";
        public string error => isDone ? task.Result.error : null;
        public void Dispose() { }
    }

    public class AndroidJavaObject
    {
        public readonly string ClassName;
        public readonly object[] Args;
        /// <summary>Each call made on this object, with its arguments.</summary>
        public readonly List<(string method, object[] args)> Calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Args = args;
        }

        public void Call(string method, params object[] args) => Call<object>(method, args);
        /// <summary>
        /// Records the call and takes its result from AndroidDevice instead of calling into Java
        /// through JNI as Unity does, and CallStatic also ends up here, so static calls are
        /// recorded like instance calls.
        /// </summary>
        public T Call<T>(string method, params object[] args)
        {
            Calls.Add((method, args));
            return (T)AndroidDevice.Answer(this, method, args);
        }
        public T CallStatic<T>(string method, params object[] args) => Call<T>(method, args);
        public T GetStatic<T>(string field) => (T)AndroidDevice.Field(ClassName, field);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>The stand-in device: one activity that keeps the intents it started and the toasts shown.</summary>
    public static class AndroidDevice
    {
        public static AndroidJavaObject Activity { get; private set; }
        public static readonly List<AndroidJavaObject> StartedIntents = new List<AndroidJavaObject>();
        public static readonly List<AndroidJavaObject> Toasts = new List<AndroidJavaObject>();
        /// <summary>Packages the host lists as installed with a launcher entry.</summary>
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

        internal static void Reset()
        {
            Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            StartedIntents.Clear();
            Toasts.Clear();
            InstalledPackages.Clear();
        }

        static AndroidDevice() => Reset();

        internal static object Field(string className, string field)
        {
            switch (className + "." + field)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return Activity;
                case "android.widget.Toast.LENGTH_SHORT": return 0;
                case "android.widget.Toast.LENGTH_LONG": return 1;
            }
            // Intent constants: ACTION_SEND -> android.intent.action.SEND, EXTRA_TEXT -> android.intent.extra.TEXT
            string[] part = field.Split('_', 2);
            return "android.intent." + part[0].ToLowerInvariant() + "." + part[1];
        }

        internal static object Answer(AndroidJavaObject target, string method, object[] args)
        {
            switch (method)
            {
                case "startActivity": StartedIntents.Add((AndroidJavaObject)args[0]); return null;
                case "runOnUiThread": ((AndroidJavaRunnable)args[0])(); return null;
                case "show": Toasts.Add(target); return null;
                case "getApplicationContext": return Activity;
                case "getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "getLaunchIntentForPackage":
                    return InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent", args) : null;
                case "parse": case "fromFile": return new AndroidJavaObject("android.net.Uri", args);
                case "createChooser": return new AndroidJavaObject("android.content.Intent", args);
                case "makeText": return new AndroidJavaObject("android.widget.Toast", args);
                default: return target; // the intent's setters return the intent
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal Func<string> read;
        public string text => read();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Func<bool> check;
        public override bool isDone => check();
    }

    public class UnityWebRequest
    {
        readonly string url;
        Task<(string text, string error)> task;
        int frame;

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);
        public DownloadHandler downloadHandler => new DownloadHandler { read = () => isDone ? task.Result.text : "" };
        public bool isDone => task != null && Web.Done(task, frame);
        public string error => isDone ? task.Result.error : null;
        /// <summary>
        /// Empty here, while Unity's Dispose releases the request and aborts it if it is still
        /// running.
        /// </summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            frame = Time.frameCount;
            task = Web.Get(url);
            return new UnityWebRequestAsyncOperation { check = () => isDone };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only the namespace is used by the scripts, which load scenes through Application.</summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.Scenes.Count;
    }
}

// Stand-in for Unity's Application, PlayerPrefs, Resources, TextAsset, Debug, QualitySettings and the phone's Java side (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 18 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        Unknown, Hungarian = Hugarian
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Always reports a local-network connection, where Unity reports the device's current
        /// reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Read from the UNITY_SYSTEM_LANGUAGE environment variable as an enum name, ignoring case,
        /// with English as the fallback; Unity takes the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
        public static string persistentDataPath
        {
            get
            {
                // Comes from UNITY_PERSISTENT_DATA_PATH or a PlayerData folder under the working
                // directory, and the folder is created on each read; Unity uses a fixed folder for
                // each platform.
                var p = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "PlayerData");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        static int Index(string name) => Engine.scenes.FindIndex(s => s.name == name);
        public static void LoadLevel(int index) => Engine.RequestLoad(index, null);
        public static void LoadLevel(string name) => LoadLevel(Index(name));
        public static AsyncOperation LoadLevelAsync(int index) { var op = new AsyncOperation(); Engine.RequestLoad(index, op); return op; }
        public static AsyncOperation LoadLevelAsync(string name) => LoadLevelAsync(Index(name));

        /// <summary>
        /// Only prints the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }

        public static void CaptureScreenshot(string filename)
        {
            // The capture is rendered and written at once, while Unity captures at the end of the
            // frame.
            var s = Camera.RenderScreen();
            var t = new Texture2D(s.width, s.height);
            t.SetPixels(s.px);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), t.EncodeToPNG());
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> d;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> D => d ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        internal static void Forget() => d = null;
        static string Get(string key, char kind) => D.TryGetValue(key, out var s) && s.Length > 0 && s[0] == kind ? s.Substring(1) : null;

        public static void SetInt(string key, int value) => D[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => D[key] = "s" + value;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) => D.Remove(key);
        public static void Save() { if (d != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(d)); }
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Forget() => cache.Clear();
        static bool Image(string f) => new[] { ".png", ".jpg", ".jpeg" }.Contains(Path.GetExtension(f).ToLowerInvariant());

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Searches a Resources folder beside the executable, takes the first file in ordinal order
        /// whose name matches with or without its extension, and caches it; Unity loads built
        /// assets by a path without extension.
        /// </summary>
        static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.Name + ":" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var n = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                if (f.EndsWith(".meta") || (Path.GetFileNameWithoutExtension(f) != n && Path.GetFileName(f) != n)) continue;
                Object r = null;
                if (Image(f) && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
                {
                    var t = new Texture2D(2, 2);
                    t.LoadImage(File.ReadAllBytes(f));
                    r = t;
                }
                else if (!Image(f) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) r = new TextAsset { data = File.ReadAllBytes(f) };
                if (r == null) continue;
                r.name = n;
                return cache[key] = r;
            }
            return null;
        }
        /// <summary>
        /// Reports done at once and frees nothing, where Unity unloads unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        /// <summary>
        /// Does nothing here; Unity unloads the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false, unlike Unity, which gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        /// <summary>
        /// Printed as a plain line on standard output; Unity records it as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => Console.WriteLine("[quality] " + index);
    }

    // The phone's Java side, as PRIDALINAndroidNativeBridge calls it. The web view reports to the promotion object, by the name the game gives it.
    public class AndroidJavaClass
    {
        const string WebViewReceiver = "PRIDALINPromotion";
        internal static string webView;
        /// <summary>
        /// The class name is ignored: CallStatic fakes a few methods by name, prints the rest and
        /// returns null, instead of calling into Java as Unity does.
        /// </summary>
        public AndroidJavaClass(string className) { }
        public T CallStatic<T>(string methodName, params object[] args) => (T)Convert.ChangeType(CallStatic(methodName, args) ?? default(T), typeof(T));
        public object CallStatic(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "ShowGallery":
                case "ShowCamera":
                    Console.WriteLine("[phone] " + (methodName == "ShowGallery" ? "gallery" : "camera"));
                    var img = Host.PickerImage;
                    if (!string.IsNullOrEmpty(img))
                        Engine.Later(1, () => GameObject.Find("PRIDALINAndroidNativeBridge")?.SendMessage("ImageReceivedFromPicker", img, SendMessageOptions.DontRequireReceiver));
                    return null;
                case "ShowWebView":
                    Console.WriteLine("[phone] webview " + args.FirstOrDefault());
                    string page = webView = args.FirstOrDefault() as string;
                    Engine.Later(1, () => { if (webView == page) GameObject.Find(WebViewReceiver)?.SendMessage("PageLoaded", null, SendMessageOptions.DontRequireReceiver); });
                    return null;
                case "DestroyWebView": CloseWebView(); return null;
                case "InstallApk":
                    var apk = Path.Combine(Application.persistentDataPath, "install.apk");
                    File.WriteAllBytes(apk, args.FirstOrDefault() as byte[] ?? new byte[0]);
                    Console.WriteLine("[phone] install " + apk);
                    return null;
                case "getMyInt": Console.WriteLine("[phone] getMyInt 1"); return 1;
                default: Console.WriteLine("[phone] " + methodName); return null;
            }
        }

        static void CloseWebView()
        {
            webView = null;
            Console.WriteLine("[phone] webview closed");
        }

        // A tapped link goes to the game; a cancel link closes the page first.
        internal static bool ClickLink(string url)
        {
            if (webView == null) return false;
            if (url.Contains("IsCancel=1")) CloseWebView();
            GameObject.Find(WebViewReceiver)?.SendMessage("LinkClicked", url, SendMessageOptions.DontRequireReceiver);
            return true;
        }
    }
}

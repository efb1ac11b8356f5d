// Stand-in for the Unity engine: the player's static services (Time on the simulated clock, Debug to
// standard output, Application and scene loading, Screen, Input, PlayerPrefs kept in a file, Resources
// over the Resources folder (ScriptableObject assets as JSON), Caching, WWW and AssetBundle kept local).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        private static float now;
        private static float delta;

        public static float time { get { return now; } }
        public static float deltaTime { get { return delta * timeScale; } }
        public static float unscaledDeltaTime { get { return delta; } }
        public static float realtimeSinceStartup { get { return now; } }
        public static float timeSinceLevelLoad { get { return now; } }
        public static int frameCount { get { return Host.FrameCount; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float seconds)
        {
            delta = seconds;
            now += seconds;
        }

        internal static void Reset()
        {
            now = 0f;
            delta = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return Host.IsDebugBuild; } }

        public static event Action<string, LogType> OnLog;

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            OnLog?.Invoke(text, type);
            if (!Quiet)
            {
                Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            }
        }

        public static bool Quiet;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isEditor { get { return Host.IsEditor; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return Host.DataFolder; } }
        public static string dataPath { get { return Host.ResourcesFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(Host.ResourcesFolder, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(Host.DataFolder, "Cache"); } }
        public static string version { get { return "1.3.0"; } }
        public static string loadedLevelName { get { return Host.LoadedLevelName; } }
        public static int loadedLevel { get { return Host.SceneIndex(Host.LoadedLevelName); } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void LoadLevel(string name) { Host.RequestLoad(name, false, null); }
        public static void LoadLevel(int index) { LoadLevel(Host.SceneNames[index]); }
        public static void LoadLevelAdditive(string name) { Host.RequestLoad(name, true, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Host.RequestLoad(name, false, op);
            return op;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Host.RequestLoad(name, true, op);
            return op;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;

        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 320f; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 2048; } }
        // one device a test run; a test may play a second one
        public static string deviceUniqueIdentifier { get; set; } = "host-device";
        public static string deviceModel { get { return "Host"; } }
        public static string operatingSystem { get { return "Android OS 6.0 / API-23"; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        /// <summary>The keys a user presses (the phone's back key is Escape): each is down for the next frame only.</summary>
        public static readonly HashSet<KeyCode> PressedKeys = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return PressedKeys.Contains(key); }
        public static int touchCount { get { return 0; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Real PlayerPrefs, kept as one file in the data folder.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath { get { return Path.Combine(Host.DataFolder, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[line.Substring(0, tab)] = Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(tab + 1)));
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes(p.Value))));
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;
        private readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text;
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
            content = Encoding.UTF8.GetString(bytes);
        }

        public string text { get { return content; } }
        public byte[] bytes { get { return data; } }
    }

    /// <summary>Resources over the Resources folder next to the binaries; missing art is a blank placeholder.</summary>
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static Resources()
        {
            Host.OnReset += () => loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached)
            {
                return cached;
            }
            Object result = LoadFile(path, type) ?? (type == typeof(GameObject) || type == typeof(Object) ? Host.LoadPrefab(path) : null) ?? Blank(path, type);
            if (result != null)
            {
                loaded[key] = result;
            }
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Host.ResourcesFolder, path);
            if (!Directory.Exists(dir))
            {
                return new Object[0];
            }
            List<Object> found = new List<Object>();
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (type.IsAssignableFrom(typeof(TextAsset)) && TextExtensions.Contains(Path.GetExtension(file)))
                {
                    found.Add(new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
                }
            }
            return found.ToArray();
        }

        public static void UnloadUnusedAssets()
        {
        }

        private static Object LoadFile(string path, Type type)
        {
            // a ScriptableObject asset is kept as the JSON of its serialized fields
            string asset = Path.Combine(Host.ResourcesFolder, path + ".json");
            if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(asset))
            {
                JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
                ScriptableObject so = (ScriptableObject)JsonSerializer.Deserialize(File.ReadAllText(asset), type, options);
                so.name = Path.GetFileName(path);
                return so;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (string ext in TextExtensions)
            {
                string file = Path.Combine(Host.ResourcesFolder, path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        private static Object Blank(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return new GameObject(Path.GetFileName(path), false) { isBlankArt = true };
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return (Object)Host.Placeholder(type, Path.GetFileName(path), null, 1);
            }
            return (Object)Host.Placeholder(type, Path.GetFileName(path), null, 0);
        }
    }

    public static class Caching
    {
        private static readonly HashSet<string> cached = new HashSet<string>();

        public static bool ready { get { return true; } }
        public static bool CleanCache() { cached.Clear(); return true; }
        // a bundle on the local disk is at hand as soon as it is asked for
        public static bool IsVersionCached(string url, int version) { return url.StartsWith("file://") || cached.Contains(url + "#" + version); }
        public static bool IsVersionCached(string url, Hash128 hash) { return url.StartsWith("file://") || cached.Contains(url + "#" + hash); }
        internal static void MarkCached(string url, object version) { cached.Add(url + "#" + version); }
    }

    public class AssetBundleManifest : Object
    {
        internal string[] bundles = new string[0];

        public string[] GetAllAssetBundles() { return bundles; }
        public Hash128 GetAssetBundleHash(string name) { return new Hash128(); }
        public string[] GetAllDependencies(string name) { return new string[0]; }
    }

    public struct Hash128
    {
        public override string ToString() { return "00000000000000000000000000000000"; }
    }

    /// <summary>A bundle read from a local folder: each asset is a file; art comes back as a blank placeholder.</summary>
    public class AssetBundle : Object
    {
        internal string folder;

        /// <summary>Untyped, a bundle's asset is its prefab: a blank one when the art is missing.</summary>
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(GameObject)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest))
            {
                return new AssetBundleManifest { name = name };
            }
            return Resources.Load(Path.Combine(folder ?? "", name), type);
        }

        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
        public Object[] LoadAllAssets() { return new Object[0]; }
        public string[] GetAllAssetNames() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>Local only: file:// URLs and paths are read from disk; anything else fails with an error.</summary>
    public class WWW : IDisposable
    {
        private readonly byte[] data;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
            else if (Directory.Exists(path) || url.StartsWith("file://"))
            {
                data = new byte[0];
                assetBundle = new AssetBundle { folder = path, name = Path.GetFileName(path) };
            }
            else
            {
                error = "Cannot connect to destination host";
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW(url);
            if (www.error == null)
            {
                Caching.MarkCached(url, version);
                if (www.assetBundle == null)
                {
                    www.assetBundle = new AssetBundle { name = Path.GetFileName(url) };
                }
            }
            return www;
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            return LoadFromCacheOrDownload(url, hash, 0);
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
        {
            WWW www = new WWW(url);
            if (www.error == null)
            {
                Caching.MarkCached(url, hash);
                if (www.assetBundle == null)
                {
                    www.assetBundle = new AssetBundle { name = Path.GetFileName(url) };
                }
            }
            return www;
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get; private set; }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public AssetBundle assetBundle { get; private set; }
        public void Dispose() { }
    }
}

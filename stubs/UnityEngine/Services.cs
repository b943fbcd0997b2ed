// Stand-in for the Unity engine's services (UnityEngine, UnityEngine.SceneManagement): Time,
// Screen, Input, Application, PlayerPrefs, Debug, Resources, SceneManager, Camera, QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        /// <summary>Scaled seconds since start.</summary>
        public static float time { get; private set; }
        /// <summary>
        /// Advances only through the host's Advance steps, not by the wall clock as Unity's
        /// realtimeSinceStartup does.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
        internal static void Reset()
        {
            timeScale = 1; fixedDeltaTime = 0.02f; deltaTime = 0; time = 0; realtimeSinceStartup = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Input
    {
        /// <summary>The finger on the screen, in pixels; the host sets it from the player's touches.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Chinese, English, French, German, Japanese, Korean, Portuguese, Russian, Spanish,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>Set only by a test that plays another platform; otherwise this machine's.</summary>
        public static RuntimePlatform? platformOverride;
        public static int targetFrameRate = -1;
        public static string identifier { get; set; } = "com.DefaultCompany.Game";

        public static RuntimePlatform platform => platformOverride ??
            (OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer);

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>
        /// Any UI language other than the eight mapped below gives Unknown here, or English for the
        /// invariant culture, while Unity reports many more languages, such as Italian or Turkish,
        /// by name.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "fr": return SystemLanguage.French;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "ru": return SystemLanguage.Russian;
                    case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    default: return c == CultureInfo.InvariantCulture ? SystemLanguage.English : SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only writes the address to the log here, whereas Unity's OpenURL opens it in the
        /// device's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    /// <summary>Key-value store kept in memory and saved to the file the host names (none: memory only).</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store = new Store();
        static bool dirty;
        public static string FilePath { get; private set; }

        /// <summary>Reads the prefs from this file (or starts empty when it is null or missing).</summary>
        public static void Open(string path)
        {
            FilePath = path;
            store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
            dirty = false;
        }

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }
        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
        public static void Save() { dirty = true; Flush(); }

        static void Remove(string key)
        {
            store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key);
            dirty = true;
        }

        internal static void Flush()
        {
            if (!dirty || FilePath == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
            dirty = false;
        }
    }

    public static class Debug
    {
        /// <summary>Where the log goes (the host names a file); not the screen.</summary>
        public static TextWriter writer;

        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e)
        {
            Engine.Exceptions.Add(e);
            Write("Exception: ", e);
        }
        static void Write(string kind, object message)
        {
            writer?.WriteLine(kind + message);
            writer?.Flush();
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.assets.TryGetValue(path, out var a) ? As<T>(a) : null;
        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.assets.Where(p => p.Key.StartsWith(path.TrimEnd('/') + "/")).Select(p => As<T>(p.Value)).Where(x => x != null).ToArray();
        static T As<T>(Object a) where T : Object =>
            a as T ?? (a is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent<T>() : null);
    }

    public class Camera : Behaviour
    {
        internal static Camera mainCamera;
        public float orthographicSize = 5;
        public Color backgroundColor;

        public static Camera main =>
            mainCamera != null && mainCamera.isActiveAndEnabled ? mainCamera
            : mainCamera = Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Orthographic projection: the screen's centre is the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Every camera is treated as orthographic here, while Unity's ScreenToWorldPoint uses
            // a perspective projection for a perspective camera.
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene the host registered under this name at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

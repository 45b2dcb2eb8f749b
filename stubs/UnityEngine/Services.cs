// Stand-in for the Unity engine's static services: time, input, screen, application, resources,
// player prefs, logging, the local sign-in of Social, WWW and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1, fixedDeltaTime = 0.02f, maximumDeltaTime = 1 / 3f;

        // The frame's time capped by maximumDeltaTime, times timeScale.
        internal static void Advance(float seconds)
        {
            deltaTime = Math.Min(seconds, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; maximumDeltaTime = 1 / 3f; }
    }

    /// <summary>
    /// Only None and Escape exist here, with Unity's values; Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal class State
        {
            public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
            public readonly HashSet<int> mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
            public Touch[] touches = new Touch[0];
        }
        internal static State current = new State(), next = new State();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => current.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => current.keysUp.Contains(key);
        public static bool GetMouseButtonDown(int button) => current.mouseDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => current.mouseUp.Contains(button);
        public static int touchCount => current.touches.Length;
        public static Touch GetTouch(int index) => current.touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields fixed at 1280 by 720 until changed; in Unity, Screen.width and height are
        /// read-only and report the real screen or window size.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum SystemLanguage { English, Russian, German, French, Spanish, Italian, Portuguese, Ukrainian, Unknown }

    public static class Application
    {
        internal static SystemLanguage language = SystemLanguage.English;
        internal static string dataPath;

        /// <summary>
        /// Returns a settable field, English by default, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => language;
        // Outside the repository, so that prefs and saved games last from run to run.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    dataPath = Path.Combine(home.Length > 0 ? home : Path.GetTempPath(), "unity-player-standin");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }
        public static void Quit() => Host.quit = true;
        /// <summary>
        /// Only records the URL on Host; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Host.openedUrl = url;
        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        // A registered asset, else a TextAsset from Resources/<path>.xml|.txt|.bytes beside the game.
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object asset)) return type.IsInstanceOfType(asset) ? asset : null;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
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
        static string File_ => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Prefs => store ??= File.Exists(File_) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(File_)) : new Store();
        /// <summary>
        /// Every setter and DeleteAll rewrite the whole JSON file at once, and no public Save is
        /// offered; Unity writes prefs to disk on PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Save() => File.WriteAllText(File_, JsonSerializer.Serialize(Prefs));
        internal static void Unload() => store = null;

        public static bool HasKey(string key) => Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        public static int GetInt(string key) => Prefs.ints.TryGetValue(key, out int v) ? v : 0;
        public static float GetFloat(string key) => Prefs.floats.TryGetValue(key, out float v) ? v : 0;
        public static string GetString(string key) => Prefs.strings.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) { Remove(key); Prefs.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Prefs.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Prefs.strings[key] = value; Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
        static void Remove(string key) { Prefs.ints.Remove(key); Prefs.floats.Remove(key); Prefs.strings.Remove(key); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    // The local sign-in stand-in: Authenticate succeeds; scores and achievement progress are kept
    // in memory, in Host.scores and Host.achievements.
    public static class Social
    {
        internal static bool signedIn;
        class LocalUser : ILocalUser
        {
            public bool authenticated => signedIn;
            public void Authenticate(Action<bool> callback) { signedIn = true; callback(true); }
        }
        public static ILocalUser localUser { get; } = new LocalUser();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Host.scores[board] = score;
            callback(true);
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.achievements[achievementID] = progress;
            callback(true);
        }
        public static void ShowAchievementsUI() => Host.achievementsShown = true;
    }

    // There is no network here: the request completes at once with an error.
    public class WWW : System.IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public string error => "no network";
        public bool isDone => true;
        public void Dispose() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        // Progress climbs to 0.9 over frames and waits there for allowSceneActivation.
        internal void Advance()
        {
            progress = Math.Min(0.9f, progress + 0.3f);
            if (progress >= 0.9f && allowSceneActivation) Runtime.pendingScene = scene;
        }
        internal void Finish() { progress = 1; isDone = true; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = "";
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => Runtime.pendingScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Runtime.loads.Add(op);
            return op;
        }
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}

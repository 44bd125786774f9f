// A stand-in for the Unity engine, not Unity: time, input that the host sets, player prefs kept in
// a file, the log, the application's requests and scene loading by build index.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, fixedNow;
        internal static float frameDelta;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static double realtime;

        // Inside FixedUpdate and contacts, time and deltaTime are the fixed step's.
        public static float time => (float)(inFixed ? fixedNow : now);
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;

        internal static void Reset()
        {
            now = fixedNow = realtime = 0;
            frameDelta = 0f;
            inFixed = false;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None = 0, Space = 32, Escape = 27, Return = 13,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftControl = 306, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            ["Fire1"] = new[] { KeyCode.Mouse0, KeyCode.LeftControl },
            ["Jump"] = new[] { KeyCode.Space },
        };

        public static Vector3 mousePosition;

        internal static void Reset()
        {
            held.Clear(); down.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        // A key is "down" in the frame in which it went down.
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetButton(string buttonName) => buttons[buttonName].Any(held.Contains);
        public static bool GetButtonDown(string buttonName) => buttons[buttonName].Any(down.Contains);
        /// <summary>
        /// The stub returns exactly the value the host set, or 0 for a name never set, whereas
        /// Unity's GetAxis smooths key-driven axes over time and throws for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool anyKeyDown => down.Count > 0;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static bool read;

        // Switches to the store in file, read back from it when it exists.
        internal static void Open(string file)
        {
            path = file;
            values.Clear();
            read = false;
        }

        static Dictionary<string, object> Store()
        {
            if (!read && File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                {
                    string text = Uri.UnescapeDataString(line[2]);
                    values[Uri.UnescapeDataString(line[1])] = line[0] switch
                    {
                        "int" => int.Parse(text),
                        "float" => float.Parse(text, System.Globalization.CultureInfo.InvariantCulture),
                        _ => (object)text,
                    };
                }
            }
            read = true;
            return values;
        }

        static T Get<T>(string key, T defaultValue) => Store().TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Store()[key] = value;
        public static void SetFloat(string key, float value) => Store()[key] = value;
        public static void SetString(string key, string value) => Store()[key] = value;

        public static void Save() => File.WriteAllLines(path, Store().Select(p =>
            (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
            Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
    }

    public static class Debug
    {
        // The log goes to the console's error stream, apart from what the game shows.
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only records the request for the host to read, whereas Unity's Quit closes the running
        /// player.
        /// </summary>
        public static void Quit() => Host.quitRequested = true;
        /// <summary>
        /// Only records the link, whereas Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Host.openedURLs.Add(url);
    }

    /// <summary>
    /// Empty here, with no isDone, progress or allowSceneActivation as Unity's AsyncOperation has.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The scene is replaced at the end of the frame by the builder that the host registered.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}

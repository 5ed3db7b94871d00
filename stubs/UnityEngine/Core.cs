// Stand-in for the Unity engine (UnityEngine), written for this project: time, input, the
// application, logging, PlayerPrefs (kept in a text file), Random and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
    /// <summary>Virtual time: every frame adds Engine.FrameStep.</summary>
    public static class Time {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.FrameStep; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
        /// <summary>Real seconds since the program started, which go on within a frame.</summary>
        public static float realtimeSinceStartup { get { return (float)(DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds; } }
    }

    /// <summary>The console's bare `tap` presses the mouse button for one frame.</summary>
    public static class Input {
        internal static int pressFrame = -1;
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.frame == pressFrame; }
    }

    /// <summary>A fixed landscape 16:9 screen.</summary>
    public static class Screen {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>Ends the console loop (PlayerPrefs are written, as on quit).</summary>
        public static void Quit() {
            Engine.quit = true;
            PlayerPrefs.Flush();
        }
        public static void OpenURL(string url) { Engine.Print("[open url] " + url); }
    }

    /// <summary>Lines go to the console and to Engine.Log.</summary>
    public static class Debug {
        public static void Log(object message) { Engine.LogLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.LogLine("Warning: " + message); }
        public static void LogError(object message) { Engine.LogLine("Error: " + message); }
        public static void LogException(Exception exception) { Engine.LogLine("Exception: " + exception); }
        /// <summary>Pauses the editor; a player ignores it.</summary>
        public static void Break() { }
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    /// <summary>Typed key/values kept in a text file (one "kind TAB key TAB value" a line). The
    /// file is written by Save(), after each console command, on quit and on Engine.Reset.</summary>
    public static class PlayerPrefs {
        static Dictionary<string, object> values;
        static string path;
        static bool dirty;

        static Dictionary<string, object> V {
            get {
                if (values == null) Open(Environment.GetEnvironmentVariable("UNITY_PREFS_FILE") ?? "playerprefs.txt");
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { object v; return V.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return V.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static bool HasKey(string key) { return V.ContainsKey(key); }
        public static void DeleteKey(string key) { dirty |= V.Remove(key); }
        public static void DeleteAll() { V.Clear(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }

        static void Set(string key, object value) {
            V[key] = value;
            dirty = true;
        }

        /// <summary>Writes the pending values, then reads the given file.</summary>
        internal static void Open(string file) {
            Flush();
            path = file;
            values = new Dictionary<string, object>();
            dirty = false;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path)) {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), text = Unescape(p[2]);
                int i;
                float f;
                if (p[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
                else if (p[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
            }
        }

        internal static void Flush() {
            if (!dirty || values == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values) {
                string kind = kv.Value is int ? "i" : "f";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
            dirty = false;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s) {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>Seeded generator; Range, as in Unity, excludes its max.</summary>
    public static class Random {
        static System.Random rng = new System.Random();
        /// <summary>Set by a test's Engine.Reset: the game's own InitState (from the clock) then keeps
        /// the test's seed, so a run can be repeated.</summary>
        internal static bool pinned;
        public static void InitState(int seed) { if (!pinned) rng = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) {
            if (minInclusive == maxExclusive) return minInclusive;
            return minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : rng.Next(maxExclusive + 1, minInclusive + 1);
        }
        /// <summary>0 to 1, both included.</summary>
        public static float value { get { return rng.Next(0, 0x1000001) / (float)0x1000000; } }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    /// <summary>LoadScene takes effect at the next frame (at once when called outside frames and
    /// commands): the scene's objects are destroyed and the registered builder runs.</summary>
    public static class SceneManager {
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

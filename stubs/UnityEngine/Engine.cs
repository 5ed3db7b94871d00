// Stand-in for the Unity engine (UnityEngine), written for this project: Engine is the headless
// host (not a Unity API). It runs frames on virtual time, loads scenes through registered
// builders, schedules coroutines and reads the player's console commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DG.Tweening;
using Lean.Touch;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
    public static class Engine {
        /// <summary>Virtual seconds per frame.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Every Debug.Log/LogWarning/LogError line since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();

        const float QuietTime = 2f, SettleCap = 2000f, PollWait = 0.1f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building, quit;
        internal static int depth, frame;
        internal static double time, levelLoadTime;
        internal static string activeScene = "", pendingScene;
        static TextWriter sink;
        static StringBuilder capture;

        /// <summary>Destroys every object, forgets coroutines and scenes, sets the PlayerPrefs file
        /// (null: env UNITY_PREFS_FILE or ./playerprefs.txt) and seeds Random.</summary>
        public static void Reset(string prefsFile, int seed, bool pinSeed = false) {
            building = false;
            pendingScene = null;
            foreach (GameObject go in roots.ToArray()) go.DestroyTree();
            roots.Clear();
            behaviours.Clear();
            bodies.Clear();
            coroutines.Clear();
            scenes.Clear();
            LeanTouch.ResetAll();
            activeScene = "";
            time = levelLoadTime = 0;
            frame = depth = 0;
            quit = false;
            Input.pressFrame = -1;
            Log.Clear();
            PlayerPrefs.Open(prefsFile ?? Environment.GetEnvironmentVariable("UNITY_PREFS_FILE") ?? "playerprefs.txt");
            Random.pinned = false;
            Random.InitState(seed);
            Random.pinned = pinSeed;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>One frame: pending scene load, Start for new scripts, Update, rigidbodies,
        /// then coroutines.</summary>
        public static void Frame() {
            depth++;
            try {
                if (pendingScene != null) LoadPending();
                frame++;
                // Time advances by the fixed FrameStep every frame, unlike Unity, where deltaTime
                // is the measured length of the last frame.
                time += FrameStep;
                MonoBehaviour[] all = behaviours.ToArray();
                foreach (MonoBehaviour mb in all) {
                    if (mb.live && !mb.started && !mb.dead) {
                        mb.started = true;
                        mb.Send(MonoBehaviour.MsgStart);
                    }
                }
                foreach (MonoBehaviour mb in all) if (mb.live && mb.started && !mb.dead) mb.Send(MonoBehaviour.MsgUpdate);
                // Rigidbodies move here, once per frame by FrameStep and after Update, while Unity
                // steps physics on its fixed timestep before Update.
                foreach (Rigidbody rb in bodies.ToArray()) rb.Step(FrameStep);
                foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Step(c);
                coroutines.RemoveAll(c => c.done);
                behaviours.RemoveAll(b => b.destroyed);
                bodies.RemoveAll(b => b.destroyed);
            } finally {
                depth--;
            }
        }

        /// <summary>Runs frames until the game waits for the player: no scene load, no timed wait
        /// (WaitForSeconds longer than a poll, tween waits) and no finite tween playing for
        /// QuietTime virtual seconds. Capped, so endless timed loops end too.</summary>
        public static void Settle() {
            double start = time, quietSince = time;
            while (!quit && time - start < SettleCap) {
                Frame();
                if (pendingScene != null || Waiting() || DOTween.ActiveTweenCount() > 0) quietSince = time;
                else if (time - quietSince >= QuietTime) break;
            }
        }

        static bool Waiting() {
            foreach (Coroutine c in coroutines) {
                if (c.done) continue;
                if (c.wait is WaitForSeconds w && w.seconds > PollWait) return true;
                if (c.wait is CustomYieldInstruction y && y.keepWaiting) return true;
            }
            return false;
        }

        // ---- scenes ----

        internal static void RequestLoad(string name) {
            pendingScene = name;
            // Outside any frame or command (depth 0) and outside a scene builder, the scene loads
            // inside this call, whereas Unity's LoadScene always completes the load in the next
            // frame.
            if (depth == 0 && !building) LoadPending();
        }

        /// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones), runs the builder with
        /// Awake/OnEnable held back, then sends them.</summary>
        static void LoadPending() {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it.");
                return;
            }
            foreach (GameObject go in roots.ToArray()) if (!go.keep) go.DestroyTree();
            activeScene = name;
            levelLoadTime = time;
            building = true;
            try {
                build();
            } catch (Exception e) {
                Debug.LogException(e);
            } finally {
                building = false;
            }
            foreach (GameObject go in roots.ToArray()) RefreshTree(go);
        }

        // ---- hierarchy ----

        internal static void RefreshTree(GameObject go) {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) mb.Refresh();
            foreach (Transform t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        /// <summary>Every active object in hierarchy order (inactive subtrees are skipped).</summary>
        internal static List<GameObject> Walk() {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray()) Collect(go, list, true);
            return list;
        }
        internal static List<GameObject> Under(GameObject go) {
            List<GameObject> list = new List<GameObject>();
            Collect(go, list, false);
            return list;
        }
        static void Collect(GameObject go, List<GameObject> list, bool activeOnly) {
            if (activeOnly && (go.dead || !go.activeSelf)) return;
            list.Add(go);
            foreach (Transform t in go.transform.children) Collect(t.gameObject, list, activeOnly);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.dead || !owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner);
            c.stack.Push(routine);
            owner.running++;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) Finish(c);
        }

        static void Finish(Coroutine c) {
            if (c.done) return;
            c.done = true;
            c.owner.running--;
        }

        /// <summary>Runs a coroutine to its next yield. A yielded IEnumerator runs nested at once;
        /// anything else is waited for, from the next frame on.</summary>
        static void Step(Coroutine c) {
            try {
                while (!c.done) {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) {
                        c.stack.Pop();
                        if (c.stack.Count == 0) {
                            Finish(c);
                            return;
                        }
                        Wait(c, null);
                        return;
                    }
                    object y = top.Current;
                    if (y is IEnumerator nested && !(y is CustomYieldInstruction)) {
                        c.stack.Push(nested);
                        continue;
                    }
                    Wait(c, y);
                    return;
                }
            } catch (Exception e) {
                Finish(c);
                Debug.LogException(e);
            }
        }

        static void Wait(Coroutine c, object y) {
            c.wait = y;
            c.waitFrame = frame;
            if (y is WaitForSeconds w) c.resumeAt = time + w.seconds;
        }

        static bool Ready(Coroutine c) {
            if (frame <= c.waitFrame) return false;
            if (c.wait is WaitForSeconds) return time >= c.resumeAt - 1e-4;
            if (c.wait is Coroutine k) return k.done;
            if (c.wait is CustomYieldInstruction y) return !y.keepWaiting;
            return true;
        }

        // ---- output ----

        internal static void Print(string line) {
            (sink ?? Console.Out).WriteLine(line);
            if (capture != null) capture.AppendLine(line);
        }

        internal static void LogLine(string line) {
            Log.Add(line);
            Print(line);
        }

        // ---- console ----

        /// <summary>Reads commands until the input ends or the game quits; output goes to output.</summary>
        public static void RunConsole(TextReader input, TextWriter output) {
            TextWriter old = sink;
            sink = output;
            try {
                Frame(); Frame(); // the first scene starts; its intro runs while the first command is read
                string line;
                while (!quit && (line = input.ReadLine()) != null) Execute(line);
            } finally {
                PlayerPrefs.Flush();
                output.Flush();
                sink = old;
            }
        }

        /// <summary>Settles, applies one command, settles again; returns all that was printed.</summary>
        public static string Execute(string commandLine) {
            StringBuilder old = capture;
            capture = new StringBuilder();
            try {
                // A bare tap touches the screen now, so it can cut short what is playing (the intro).
                if ((commandLine ?? "").Trim().ToLowerInvariant() != "tap") Settle();
                depth++;
                try {
                    Dispatch((commandLine ?? "").Trim());
                } catch (Exception e) {
                    Debug.LogException(e);
                } finally {
                    depth--;
                }
                Settle();
                PlayerPrefs.Flush();
                return capture.ToString();
            } finally {
                capture = old;
            }
        }

        static void Dispatch(string line) {
            if (line.Length == 0) return;
            List<string> words = Split(line);
            string cmd = words[0].ToLowerInvariant();
            words.RemoveAt(0);
            string rest = string.Join(" ", words);
            if (cmd == "look") {
                Look();
            } else if (cmd == "click" && rest != "") {
                Click(rest);
            } else if (cmd == "tap" && rest == "") {
                Input.pressFrame = frame + 1;
            } else if (cmd == "tap") {
                GameObject go = Named(rest, null);
                if (go == null) Print("No active object named '" + rest + "'.");
                else LeanTouch.SimulateTap(go);
            } else if (cmd == "drag" && words.Count >= 2) {
                for (int i = 1; i < words.Count; i++) {
                    GameObject a = Named(string.Join(" ", words.GetRange(0, i)), null);
                    GameObject b = Named(string.Join(" ", words.GetRange(i, words.Count - i)), null);
                    if (a != null && b != null) {
                        LeanTouch.SimulateDrag(a, b);
                        return;
                    }
                }
                Print("drag: no two active objects match '" + rest + "'.");
            } else if (cmd == "slide" && words.Count >= 2) {
                Slide(string.Join(" ", words.GetRange(0, words.Count - 1)), words[words.Count - 1]);
            } else {
                Print("Commands: click NAME | tap NAME | tap | drag NAME ONTO | slide NAME VALUE | look");
            }
        }

        /// <summary>Words split on spaces; "double quotes" keep a name with spaces together.</summary>
        static List<string> Split(string line) {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line + " ") {
                if (ch == '"') {
                    quoted = !quoted;
                    any = true;
                } else if (ch == ' ' && !quoted) {
                    if (any) words.Add(word.ToString());
                    word.Clear();
                    any = false;
                } else {
                    word.Append(ch);
                    any = true;
                }
            }
            return words;
        }

        /// <summary>Active objects with this name (exact, else ignoring case), in hierarchy order.</summary>
        static List<GameObject> AllNamed(string name) {
            List<GameObject> all = Walk(), exact = all.FindAll(g => g.name == name);
            return exact.Count > 0 ? exact : all.FindAll(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
        }

        static GameObject Named(string name, Func<GameObject, bool> match) {
            foreach (GameObject go in AllNamed(name)) if (match == null || match(go)) return go;
            return null;
        }

        static bool Pressable(Button b) { return b.enabled && b.interactable; }

        static void Click(string name) {
            GameObject go = Named(name, g => g.GetComponent<Button>() != null && Pressable(g.GetComponent<Button>()));
            if (go != null) {
                // The listeners are invoked directly with no pointer events, whereas in Unity a
                // click reaches onClick through the EventSystem's pointer click on the Button.
                go.GetComponent<Button>().onClick.Invoke();
            } else if (Named(name, g => g.GetComponent<Button>() != null) != null) {
                Print("Button '" + name + "' is greyed out.");
            } else {
                Print("No active button named '" + name + "'.");
            }
        }

        static void Slide(string name, string value) {
            float v;
            GameObject go = Named(name, g => g.GetComponent<Slider>() != null);
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) {
                Print("slide: '" + value + "' is not a number.");
            } else if (go == null) {
                Print("No active slider named '" + name + "'.");
            } else if (!go.GetComponent<Slider>().interactable) {
                Print("Slider '" + name + "' is greyed out.");
            } else {
                // Only the new value and an OnPointerUp to enabled handlers are delivered, while a
                // drag on a Unity slider also sends pointer down and drag events before the
                // pointer up.
                go.GetComponent<Slider>().value = v;
                PointerEventData data = new PointerEventData();
                foreach (Component c in go.components.ToArray()) {
                    if (c is IPointerUpHandler h && !c.dead && !(c is Behaviour b && !b.enabled)) h.OnPointerUp(data);
                }
            }
        }

        /// <summary>Prints the scene, the active texts by object name and the buttons.</summary>
        static void Look() {
            List<string> pressable = new List<string>(), greyed = new List<string>();
            Print("Scene: " + activeScene);
            foreach (GameObject go in Walk()) {
                foreach (Component c in go.components) {
                    string text = c is Text t && t.enabled ? t.text : c is TextMesh m ? m.text : null;
                    if (!string.IsNullOrWhiteSpace(text)) {
                        Print("  " + go.name + ": " + text.Trim().Replace("\r", "").Replace("\n", " / "));
                    }
                    if (c is Button b) (Pressable(b) ? pressable : greyed).Add(go.name);
                }
            }
            Print("Buttons: " + string.Join(", ", pressable));
            if (greyed.Count > 0) Print("Greyed: " + string.Join(", ", greyed));
        }
    }
}

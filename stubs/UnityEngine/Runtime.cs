// Stand-in for the engine's (Unity's) run-time services: time, input set by the host, the screen,
// the application (scene loads, quit, URLs), the log (Player.log in the working folder), saved
// preferences (PlayerPrefs.txt in the working folder), resources the host registers, the
// immediate-mode GUI's buttons and the Android device calls, which are written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        public static float time { get { return inFixedStep ? Engine.fixedTime : Engine.time; } }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        /// <summary>
        /// No smoothing is done here: the value is always deltaTime, unlike Unity.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Fixed at 0.02 with no setter, while Unity lets a script change it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static Touch[] frameTouches = new Touch[0];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's input for the next frame.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position) { frameTouches = new[] { new Touch { phase = phase, position = position } }; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static void SetMouse(bool down, bool up, Vector3 position) { mouseDown = down; mouseUp = up; mousePosition = position; }
        internal static void Clear() { frameTouches = new Touch[0]; keys.Clear(); mouseDown = mouseUp = false; }

        public static Touch[] touches { get { return frameTouches; } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// GetKey and GetKeyDown read the same set, so they never differ here, unlike Unity, where
        /// GetKeyDown is true only in the frame a key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// Width and height are always 720 and 1280 here, whatever the device.
        /// </summary>
        public static int width { get { return Read(720); } }
        public static int height { get { return Read(1280); } }
        static int Read(int size)
        {
            if (Engine.constructing) throw new InvalidOperationException("The screen can't be read while a component is created: read it in Awake or Start.");
            return size;
        }
        public static int sleepTimeout { get; set; }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; }
        public static void LoadLevel(int index) { Engine.pendingLevel = SceneManagement.SceneManager.Get(index.ToString()).name; }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void Quit() { Engine.quitRequested = true; }
        /// <summary>
        /// The URL is only written to the log; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        static readonly StringBuilder buffer = new StringBuilder();
        static string path;
        public static void Log(object message) { Write(message); }
        public static void LogError(object message) { Write("Error: " + message); }
        /// <summary>
        /// Does nothing in this stub.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        static void Write(object message)
        {
            if (path == null) path = Path.Combine(Directory.GetCurrentDirectory(), "Player.log");
            buffer.Append(message).Append('\n');
        }
        internal static void Flush()
        {
            if (buffer.Length == 0) return;
            File.AppendAllText(path, buffer.ToString());
            buffer.Clear();
        }
        internal static void Reset() { Flush(); path = null; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path;
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                path = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3) values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                    }
                return values;
            }
        }
        internal static void Reset() { values = null; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
                sb.Append(kv.Value is int ? "int" : "float").Append('\t').Append(kv.Key).Append('\t')
                  .Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).Append('\n');
            File.WriteAllText(path, sb.ToString());
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The host registers what a script loads by path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
        /// <summary>
        /// Does nothing here; Unity's version frees assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class GUI
    {
        internal static string clicked;
        /// <summary>The host's click on a GUI button, read in the next OnGUI pass.</summary>
        public static void Click(string label) { clicked = label; }
        /// <summary>
        /// The rectangle is ignored and nothing is drawn: the result is only a match between the
        /// host's last click and the label with line breaks turned into spaces.
        /// </summary>
        public static bool Button(Rect position, string text) { return clicked != null && clicked == text.Replace('\n', ' '); }
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path + " full screen, " + controlMode);
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly List<string> calls = new List<string>();
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        /// <summary>
        /// No Java code runs: the call is recorded in this object's text, and the result is the
        /// object itself when it fits T, or else default.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return this is T ? (T)(object)this : default(T);
        }
        public void Call(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
        public override string ToString() { return className + " [" + string.Join(", ", calls) + "]"; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        /// <summary>
        /// The four names listed give fixed values; any other field gives the class and field name
        /// joined by a dot, cast to T.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            object value;
            switch (fieldName)
            {
                case "currentActivity": value = new AndroidJavaObject("UnityPlayerActivity"); break;
                case "ACTION_SEND": value = "android.intent.action.SEND"; break;
                case "EXTRA_SUBJECT": value = "android.intent.extra.SUBJECT"; break;
                case "EXTRA_TEXT": value = "android.intent.extra.TEXT"; break;
                default: value = className + "." + fieldName; break;
            }
            return (T)value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The build list: scenes by index and name, each made by its builder.</summary>
    public static class SceneManager
    {
        internal class Scene { public int index; public string name; public Action builder; }
        static readonly List<Scene> scenes = new List<Scene>();

        public static void AddToBuild(string name, Action builder)
        {
            Scene scene = scenes.Find(s => s.name == name);
            if (scene == null) scenes.Add(new Scene { index = scenes.Count, name = name, builder = builder });
            else scene.builder = builder;
        }

        internal static Scene Get(string level)
        {
            foreach (Scene s in scenes) if (s.name == level || s.index.ToString() == level) return s;
            throw new ArgumentException("Scene '" + level + "' is not in the build list");
        }

        /// <summary>Loads a scene at once, as the engine does at the end of a frame.</summary>
        public static void LoadScene(string name) { Engine.LoadScene(name); }
    }
}

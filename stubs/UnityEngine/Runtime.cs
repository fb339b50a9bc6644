// Stand-in for Unity's clock, coroutines, yield instructions, scenes, application, input, prefs and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// In Unity this reads the real clock and keeps moving between frames; here it is
        /// unscaledTime, which changes only when Advance steps a frame.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float end;
        /// <summary>
        /// The end time is fixed when the object is built. Unity starts timing when the coroutine
        /// yields it, so a reused instance waits again there but finishes at once here.
        /// </summary>
        public WaitForSeconds(float seconds) => end = Time.time + seconds;
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;
        public WaitForSecondsRealtime(float seconds) => end = Time.unscaledTime + seconds;
        public override bool keepWaiting => Time.unscaledTime < end;
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal object waitingOn;
        internal bool running = true;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            running = false;
            owner.coroutines.Remove(this);
        }

        internal bool Ready() => waitingOn switch
        {
            WaitForSeconds w => Time.time >= w.end,
            CustomYieldInstruction c => !c.keepWaiting,
            AsyncOperation a => a.isDone,
            Coroutine c => !c.running,
            _ => true
        };

        internal void Step()
        {
            waitingOn = null;
            while (running && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!running) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = current;
                lastFrame = Time.frameCount;
                return;
            }
            if (stack.Count == 0) Stop();
        }
    }

    public static class Application
    {
        public static int loadedLevel => Host.ActiveScene;
        public static int targetFrameRate = 60;

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
            return Host.pendingLoad = new AsyncOperation();
        }
        public static void OpenURL(string url)
        {
            // Unity opens the URL in a browser; here it is only printed and added to Host.Opened.
            Console.WriteLine("Open URL: " + url);
            Host.Opened.Add(url);
        }
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Host.quit = true;
        }
    }


    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f != ""
            ? f : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lanebattle-prefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();

        /// <summary>Host side: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
        /// <summary>Host side: the mouse button is down for the next frame.</summary>
        public static void PressMouse(int button) => buttons.Add(button);
        internal static void Clear() { keys.Clear(); buttons.Clear(); }

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }


    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }
    public class GUIStyleState { public Color textColor; }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        /// <summary>The labels drawn by the last OnGUI pass.</summary>
        public static IReadOnlyList<string> Labels => labels;
        /// <summary>
        /// Records only the text: position and style are ignored and nothing is drawn, unlike
        /// Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text) => labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public partial class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public static class Resources
    {
        /// <summary>Loads every file under Resources/path beside the program as a TextAsset named by the file.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Types other than TextAsset give an empty array here, where Unity loads assets of
            // that type.
            if (systemTypeInstance != typeof(TextAsset) || !Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f)
                .Select(f => (Object)new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Unity gives the scene's name; here it is the build index as text, so scene 2 is named
        /// "2".
        /// </summary>
        public string name => buildIndex.ToString();
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.SceneCount;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.ActiveScene };
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}

// Stand-in for the Unity engine: Time, Input, KeyCode, Application, PlayerPrefs (in memory),
// Resources, Debug (standard error), Screen, LayerMask and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This is static engine state that Engine.Frame advances and Engine.Reset clears: time moves
    /// in fixed steps, and key presses queued for the next frame become that frame's down and up
    /// sets in Input.BeginFrame.
    /// </summary>
    public static class Time
    {
        internal static double now, real;
        public static float deltaTime { get; internal set; } = Engine.Step;
        public static float unscaledDeltaTime { get; internal set; } = Engine.Step;
        public static float time => (float)now;
        public static float realtimeSinceStartup => (float)real;
        public static float fixedDeltaTime { get; set; } = Engine.Step;
        public static int frameCount { get; internal set; }
        static float scale = 1f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Reset()
        {
            now = real = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = fixedDeltaTime = Engine.Step;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // Keys come from Host.KeyDown/KeyUp: GetKeyDown/GetKeyUp hold during the next frame.
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            down = nextDown; up = nextUp;
            nextDown = new HashSet<KeyCode>(); nextUp = new HashSet<KeyCode>();
        }
        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear();
            acceleration = Vector3.zero;
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        static float Pair(KeyCode plus1, KeyCode plus2, KeyCode minus1, KeyCode minus2)
        {
            return (GetKey(plus1) || GetKey(plus2) ? 1f : 0f) - (GetKey(minus1) || GetKey(minus2) ? 1f : 0f);
        }
        // The default axes of the Input Manager, from the keyboard; any other name is not set up.
        public static float GetAxis(string axisName)
        {
            // Each axis is -1, 0 or 1 straight from the keys in this stub, with none of the
            // smoothing Unity's GetAxis applies.
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Pair(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
                case "Jump": return GetKey(KeyCode.Space) ? 1f : 0f;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        public static Vector3 acceleration { get; internal set; }
        public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
    }

    public static class Application
    {
        // True: play mode in the editor, keyboard included; the host sets it false for a phone.
        public static bool isEditor { get; internal set; } = true;
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) => Engine.RequestLoad(name, null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }
        /// <summary>
        /// This does nothing in this stub, unlike Unity, which opens the URL.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Save does nothing, and values live only in memory in this stub, unlike Unity, which
        /// keeps them on disk between runs.
        /// </summary>
        public static void Save() { }
    }

    // What Host.RegisterAsset registered (built on first load); a Sprite or Texture nobody registered is a
    // blank placeholder named after its path; anything else unregistered is null.
    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadAsset(path, null);
        public static Object Load(string path, Type systemTypeInstance) => Engine.LoadAsset(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object { return Engine.LoadAsset(path, typeof(T)) as T; }
    }

    public static class Debug
    {
        static void Write(string kind, object message) => Console.Error.WriteLine(kind + (message ?? "Null"));
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) { Engine.errors.Add("" + message); Write("Error: ", message); }
        public static void LogException(Exception exception) { Engine.errors.Add(exception.GetType().Name + ": " + exception.Message); Write("Exception: ", exception); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen has a fixed size in this stub, unlike Unity, which reports the real screen or
        /// window.
        /// </summary>
        public static int width => 1280;
        public static int height => 768;
    }

    public struct LayerMask
    {
        public static string LayerToName(int layer) => Engine.layers.TryGetValue(layer, out string n) ? n : "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
    }
}

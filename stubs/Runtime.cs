// Stand-in for the engine's runtime services (Time, Input, Application, PlayerPrefs, Screen,
// SceneManager, the inspector attributes), written from the game's calls; it is not the
// engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }

        internal static void Reset()
        {
            time = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            time += Engine.FrameTime;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Return, Escape, Tab, Space, Backspace, LeftShift, RightShift
    }

    /// <summary>
    /// Keys come from the host's command feed: held keys, and the keys pressed this frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }

        /// <summary>
        /// Holds the keys from the next frame on; that frame is their key-down frame.
        /// </summary>
        public static void Press(IEnumerable<KeyCode> keys)
        {
            foreach (var key in keys.Where(k => Held.Add(k)))
            {
                Down.Add(key);
            }
        }

        public static void Release()
        {
            Held.Clear();
            Down.Clear();
        }

        internal static void EndFrame()
        {
            Down.Clear();
        }
    }

    public static class Application
    {
        /// <summary>
        /// GAME_FOLDER/Data.
        /// </summary>
        public static string dataPath
        {
            get { return Path.Combine(Engine.GameFolder, "Data"); }
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Strings kept in a file in the game folder and read back on the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values = new Dictionary<string, string>();

        private static string FilePath
        {
            get { return Path.Combine(Engine.GameFolder, "playerprefs.json"); }
        }

        internal static void Load()
        {
            _values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue)
        {
            return _values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            _values[key] = value;
        }

        public static void Save()
        {
            // Writes only when Save is called, and to a JSON file in the game folder; Unity keeps
            // preferences in the platform's own store and also writes them when the application
            // quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
        }
    }

    /// <summary>
    /// A display with a short list of resolutions.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// A fixed list of three in this stub; Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 800, height = 600 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
            fullScreen = false;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public class WaitForSecondsRealtime
    {
        public readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame every scene object is destroyed and the host builds the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.PendingScene = sceneBuildIndex;
        }
    }
}

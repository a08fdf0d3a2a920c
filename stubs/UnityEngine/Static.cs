// Stand-in for the Unity engine: input, time, randomness, screen, application, player prefs, logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    /// <summary>Each input is true in the one frame in which the player sets it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        internal static bool down, up;
        internal static KeyCode? key;

        /// <summary>
        /// Only the left button (0) is ever seen in this stub, while Unity also reports buttons 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode code) { return key == code; }
    }

    public static class Time
    {
        /// <summary>
        /// Always one 60th of a second in this stub, unlike Unity, where it is the real time the
        /// last frame took.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public static class Random
    {
        private static int _seed = Environment.TickCount;
        private static System.Random random = new System.Random(_seed);

        public static int seed
        {
            get { return _seed; }
            set { _seed = value; random = new System.Random(value); }
        }

        /// <summary>In [0, 1], both ends included.</summary>
        public static float value { get { return random.Next((1 << 24) + 1) / (float)(1 << 24); } }

        public static float Range(float min, float max) { return min + value * (max - min); }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : min + random.Next(max - min); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 in this stub, unlike Unity, which gives the real screen size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>Loads level n at the end of the frame.</summary>
        public static void LoadLevel(int n) { Engine.pendingLevel = n; }
        /// <summary>
        /// Nothing is opened or closed here: the call is only noted in Engine.events, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.events.Add("link opened: " + url); }
        public static void Quit() { Engine.quit = true; Engine.events.Add("quit"); }
    }

    /// <summary>Kept in the file Engine.prefsPath, one "key=value" a line, written on each change.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(Engine.prefsPath)
                        ? File.ReadAllLines(Engine.prefsPath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }

        /// <summary>
        /// The file is rewritten on each call in this stub, while Unity writes on Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(Engine.prefsPath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.events.Add(message.ToString()); }
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle window = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle();
    }

    /// <summary>Immediate-mode GUI: what is drawn in a frame is kept in Engine.gui for the screen.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin = new GUISkin();
        public static Color backgroundColor;

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text)
        {
            Engine.gui.Add("window:");
            func(id);
            return clientRect;
        }

        public static void Label(Rect position, string text) { Engine.gui.Add("  " + text.Replace("\n", " ")); }

        /// <summary>True in the frame in which the player clicks this caption.</summary>
        public static bool Button(Rect position, string text)
        {
            Engine.gui.Add("  [" + text + "]");
            if (Engine.click != text) return false;
            Engine.click = null;
            return true;
        }

        public static bool Button(Rect position, Texture2D image) { return Button(position, image.name); }
    }
}

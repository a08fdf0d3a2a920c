// Stand-in for the Unity engine: the scene, the frame loop, the levels and the input that the
// player (player/) drives. Time is simulated, 1/60 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        /// <summary>The active scene's objects.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>What happened: levels loaded, sounds played, links opened, Debug.Log lines.</summary>
        public static readonly List<string> events = new List<string>();
        /// <summary>The IMGUI windows, labels and buttons drawn in the last frame.</summary>
        public static readonly List<string> gui = new List<string>();
        public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        public static int level = -1;
        public static bool quit;
        public static string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        internal static double time;
        internal static int pendingLevel = -1;
        internal static string click;
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        /// <summary>A fresh engine, as at the start of the program: empty scene, prefs read again.</summary>
        public static void Reset()
        {
            objects.Clear();
            events.Clear();
            gui.Clear();
            routines.Clear();
            level = pendingLevel = -1;
            quit = false;
            time = 0;
            click = null;
            PlayerPrefs.values = null;
        }

        /// <summary>Every object goes, then the builder registered for level n runs.</summary>
        public static void LoadLevel(int n)
        {
            objects.Clear();
            routines.Clear();
            level = n;
            events.Add("level " + n + " loaded");
            levels[n]();
            foreach (GameObject go in objects.ToList()) Wake(go);
        }

        /// <summary>Takes an object built as a prefab out of the scene, until it is copied.</summary>
        public static GameObject Prefab(GameObject go)
        {
            RemoveFromScene(go);
            return go;
        }

        public static void Press(Vector3 position) { Input.mousePosition = position; Input.down = true; Frame(); }
        public static void Release(Vector3 position) { Input.mousePosition = position; Input.up = true; Frame(); }
        public static void Key(KeyCode key) { Input.key = key; Frame(); }
        public static void Click(string caption) { click = caption; Frame(); }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.gameObject.inScene || !b.gameObject.activeInHierarchy) continue;
                Awake(b);
                if (!b.started) { b.started = true; Send(b, "Start"); }
                Send(b, "Update");
            }
            foreach (Routine r in routines.ToList())
                if (r.owner.gameObject.inScene && time >= r.resumeAt - 1e-6) Step(r);
            gui.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (b.gameObject.inScene && b.gameObject.activeInHierarchy) Send(b, "OnGUI");
            Input.down = Input.up = false;
            Input.key = null;
            click = null;
            time += FrameTime;
            if (pendingLevel >= 0)
            {
                int n = pendingLevel;
                pendingLevel = -1;
                LoadLevel(n);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            // null, or a WWW (downloaded when made), waits one frame.
            r.resumeAt = time + (wait != null ? wait.seconds : FrameTime / 2);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Awake(b);
        }

        private static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        /// <summary>Calls a script's message method, found by name as Unity does; an exception is logged.</summary>
        private static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                if (method != null) method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                events.Add("Exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void AddToScene(GameObject go, bool wake)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Transform child in go.transform.children) AddToScene(child.gameObject, wake);
            if (wake) Wake(go);
        }

        internal static void RemoveFromScene(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) RemoveFromScene(child.gameObject);
        }
    }
}

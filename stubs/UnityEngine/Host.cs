// Stand-in for the Unity engine (UnityEngine): the player loop, time, input, screen, console and application.
// Host is the part Unity's player plays: the start (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static bool building, endOfFrame;
        static List<Component> pendingAwake = new List<Component>();
        static List<Component> startQueue = new List<Component>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int pendingLevel = -1;
        public static bool quit;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public Coroutine handle = new Coroutine();
            public object wait;
            public int frame;
            public float since;
            public bool atEnd;
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept) destroy(go);
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            Component[] created = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in created)
                if (!c.destroyed && c.gameObject.activeInHierarchy) activate(c);
        }

        public static void Frame()
        {
            Time.beginFrame();
            Input.beginFrame();
            foreach (Component c in startQueue.ToArray())
            {
                if (c.destroyed) { startQueue.Remove(c); continue; }
                if (!c.gameObject.activeInHierarchy || (c is Behaviour && !((Behaviour)c).enabled)) continue;
                startQueue.Remove(c);
                c.started = true;
                send(c, "Start", null);
            }
            // Only Start, Update and LateUpdate are sent each frame; Unity also sends FixedUpdate,
            // OnGUI and rendering callbacks.
            message("Update");
            runRoutines(false);
            message("LateUpdate");
            endOfFrame = true;
            runRoutines(true);
            endOfFrame = false;
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level);
            }
        }

        public static void Run(float seconds) { RunUntil(() => false, seconds); }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!quit && !condition() && watch.Elapsed.TotalSeconds < maxSeconds)
            {
                Frame();
                Thread.Sleep(15);
            }
            return condition();
        }

        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            Collider collider = target.GetComponent<Collider>();
            if (collider != null && !collider.enabled) return false;
            target.SendMessage("OnClick");
            return true;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) destroy(go);
            pendingAwake.Clear();
            startQueue.Clear();
            routines.Clear();
            pendingLevel = -1;
            quit = false;
            Input.reset();
        }

        static void message(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c.started && !c.destroyed && go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                        send(c, name, null);
            }
        }

        internal static void added(Component c)
        {
            if (building) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) activate(c);
        }

        static void activate(Component c)
        {
            if (!c.awakened)
            {
                c.awakened = true;
                send(c, "Awake", null);
                if (c.destroyed) return;
            }
            if (!(c is Behaviour) || ((Behaviour)c).enabled) send(c, "OnEnable", null);
            if (!c.started && !startQueue.Contains(c)) startQueue.Add(c);
        }

        internal static void hierarchyChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive) activate(c);
                else
                {
                    if (c.awakened && (!(c is Behaviour) || ((Behaviour)c).enabled)) send(c, "OnDisable", null);
                    if (c is MonoBehaviour) stopRoutines((MonoBehaviour)c, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) hierarchyChanged(child.gameObject, nowActive);
        }

        internal static void destroy(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) destroy(child.gameObject);
            foreach (Component c in go.components.ToArray()) destroy(c);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void destroy(Component c)
        {
            if (c.destroyed) return;
            if (c.awakened)
            {
                if (c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) send(c, "OnDisable", null);
                send(c, "OnDestroy", null);
            }
            if (c is MonoBehaviour) stopRoutines((MonoBehaviour)c, null);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static MethodInfo method(Type type, string name, int maxParameters)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = found;
            }
            return found != null && found.GetParameters().Length <= maxParameters ? found : null;
        }

        // Calls a message on one component as Unity does; an exception is logged and the loop goes on.
        internal static bool send(Component c, string name, object value)
        {
            MethodInfo m = method(c.GetType(), name, 1);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { logException(e.InnerException); }
            return true;
        }

        static void logException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        internal static Coroutine startRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            Routine r = new Routine { owner = owner, body = body, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                r.handle.done = true;
                return r.handle;
            }
            routines.Add(r);
            step(r);
            return r.handle;
        }

        internal static void stopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines.ToArray())
                if (r.owner == (object)owner && (name == null || r.name == name)) finish(r);
        }

        static void finish(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        static void step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { finish(r); return; }
            }
            catch (Exception e)
            {
                logException(e);
                finish(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            r.since = Time.time;
            r.atEnd = endOfFrame;
        }

        static void runRoutines(bool atEndOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.handle.done) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { finish(r); continue; }
                object wait = r.wait;
                bool ready;
                if (wait is WaitForEndOfFrame) ready = atEndOfFrame && !(r.atEnd && r.frame == Time.frameCount);
                else if (atEndOfFrame) ready = false;
                else if (wait is WaitForSeconds) ready = Time.time - r.since >= ((WaitForSeconds)wait).seconds;
                else if (wait is WWW) ready = ((WWW)wait).isDone;
                else if (wait is Coroutine) ready = ((Coroutine)wait).done;
                else ready = Time.frameCount > r.frame;
                if (ready) step(r);
            }
        }
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void beginFrame()
        {
            float now = realtimeSinceStartup;
            deltaTime = frameCount == 0 ? 0.02f : Math.Min(now - time, 1f / 3f);
            time = now;
            frameCount++;
        }
    }

    public enum KeyCode { Return, Escape, KeypadEnter }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static bool[] held = new bool[3], wasHeld = new bool[3], next = new bool[3];
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// Only these two names are known here; Unity accepts every key name, such as escape or
        /// space, and throws only for names it does not know.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            switch (name)
            {
                case "return": return GetKeyDown(KeyCode.Return);
                case "enter": return GetKeyDown(KeyCode.KeypadEnter);
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetMouseButtonDown(int button) { return held[button] && !wasHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return !held[button] && wasHeld[button]; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // Host side: what a player does, seen from the next frame on.
        public static void PressKey(KeyCode key) { pressed.Add(key); }
        public static void SetMouseButton(int button, bool isDown) { next[button] = isDown; }
        public static void SetTouches(params Vector2[] positions)
        {
            touches = positions.Select(p => new Touch { position = p }).ToArray();
        }

        internal static void beginFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
            wasHeld = (bool[])held.Clone();
            held = (bool[])next.Clone();
        }

        internal static void reset()
        {
            down.Clear();
            pressed.Clear();
            held = new bool[3];
            wasHeld = new bool[3];
            next = new bool[3];
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 800;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        /// <summary>
        /// Takes effect at once and ignores the fullscreen flag, where Unity switches resolution
        /// after the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Log: " + (message ?? "Null")); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM }

    public static class Application
    {
        // Settings: UNITY_PLATFORM (a RuntimePlatform name, Android when unset), UNITY_PERSISTENT_DATA_PATH.
        public static RuntimePlatform platform = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        public static string persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayerStandIn");
        public static string streamingAssetsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only prints the address; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Instead of closing the player, this flag ends Host.RunUntil's loop; the current
            // frame still runs to its end.
            Host.quit = true;
        }

        public static void LoadLevel(int index) { Host.pendingLevel = index; }
    }
}

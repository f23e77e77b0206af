// Stand-in for the Unity engine's player loop and its static services: Time, Debug, Input,
// Screen, Application, Resources. Time is simulated: each frame is a fixed step of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Loop
    {
        public const float Step = 0.02f;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Raised once a frame on the main thread, for services such as the network.</summary>
        public static event Action Poll;

        /// <summary>While a scene is being built, Awake waits for the first frame.</summary>
        public static bool Building;

        internal static void OnAdded(Component c)
        {
            pending.Add(c);
            if (!Building && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awake(mb);
        }

        internal static void OnRegistered(GameObject go)
        {
            foreach (var c in go.components) OnAdded(c);
        }

        internal static void OnActivated(GameObject go)
        {
            if (Building) return;
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(false))
                if (mb.gameObject.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled) Call(mb, "OnEnable");
        }

        internal static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            if (mb.destroyed) return;
            MethodInfo m = MonoBehaviour.FindMethod(mb.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Building = false;
            pending.RemoveAll(c => c.destroyed || !(c is MonoBehaviour));
            foreach (MonoBehaviour mb in pending.ToArray())
                if (mb.gameObject.activeInHierarchy) Awake(mb);
            foreach (MonoBehaviour mb in pending.ToArray())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.enabled) continue;
                pending.Remove(mb);
                mb.started = true;
                Call(mb, "Start");
            }

            Input.BeginFrame();
            // FixedUpdate runs exactly once a frame, just before Update, while Unity may run it
            // zero or several times a frame depending on elapsed time.
            foreach (var mb in Behaviours()) Call(mb, "FixedUpdate");
            Physics.SendTriggers(touching);
            foreach (var mb in Behaviours()) Call(mb, "Update");

            foreach (var inv in invokes.Where(i => i.due <= Time.time + Step / 2).ToArray())
            {
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.target.isActiveAndEnabled || inv.target.gameObject.activeInHierarchy)
                    Call(inv.target, inv.method);
            }

            foreach (var co in coroutines.ToArray())
                if (!(co.waitingFor is WaitForEndOfFrame)) Resume(co);
            foreach (var mb in Behaviours()) Call(mb, "LateUpdate");
            foreach (var co in coroutines.ToArray())
                if (co.waitingFor is WaitForEndOfFrame) Resume(co);

            Poll?.Invoke();

            foreach (var d in destroys.Where(d => d.Value <= Time.time + Step / 2).ToArray())
            {
                destroys.Remove(d);
                d.Key.DestroyNow();
            }
            Input.EndFrame();
            Time.frameCount++;
            Time.time += Step;
        }

        /// <summary>Runs frames for that much game time; while the network is up, at the
        /// pace of the clock, so that messages have time to come.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - Step / 2;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frames = 1; ; frames++)
            {
                Frame();
                if (Time.time >= end) break;
                if (Network.isServer || Network.isClient)
                    System.Threading.Thread.Sleep(Math.Max(0, (int)(frames * Step * 1000 - clock.ElapsedMilliseconds)));
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed) yield return mb;
        }

        static void Resume(Coroutine co)
        {
            if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            if (co.waitingFor is WaitForSeconds && Time.time + Step / 2 < co.resumeAt) return;
            Advance(co);
        }

        internal static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Yielding a Coroutine here only waits one frame, as if null were yielded, while
                // Unity resumes the caller only after that coroutine has finished.
                if (y is Coroutine) y = null;
                co.waitingFor = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void DestroyLater(Object obj, float due)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, due));
        }

        /// <summary>Clears the scene for a new one; objects kept on load stay.</summary>
        public static void Clear(bool everything)
        {
            foreach (var go in GameObject.all.ToArray())
                if (everything || !go.keepOnLoad) go.DestroyNow();
            pending.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
            destroys.Clear();
            touching.Clear();
            if (everything) { Time.time = 0; Time.frameCount = 0; }
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is string s)
            {
                if (type == typeof(int)) return int.Parse(s);
                if (type == typeof(float)) return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                if (type == typeof(bool)) return bool.Parse(s);
                if (type.IsEnum) return Enum.Parse(type, s);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class Time
    {
        public static float time;
        public static int frameCount;
        /// <summary>
        /// Always 0.02 s, whatever timeScale is, while Unity's deltaTime varies from frame to frame
        /// and is scaled by timeScale.
        /// </summary>
        public static float deltaTime { get { return Loop.Step; } }
        public static float fixedDeltaTime { get { return Loop.Step; } }
        /// <summary>
        /// Setting timeScale changes nothing here, because Frame always advances time by Step,
        /// while Unity scales game time by it.
        /// </summary>
        public static float timeScale = 1f;
        /// <summary>
        /// Returns simulated game time, not wall-clock time as Unity does.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Debug
    {
        /// <summary>Where the player's printed lines go.</summary>
        public static TextWriter Out = Console.Out;
        public static void Log(object message) { Print(message); }
        /// <summary>
        /// Warnings and errors are printed just like plain logs, with no severity, while Unity
        /// keeps the log type of each message.
        /// </summary>
        public static void LogWarning(object message) { Print(message); }
        public static void LogError(object message) { Print(message); }
        public static void LogException(Exception e) { Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        internal static void Print(object message) { lock (Out) Out.WriteLine(message); }
    }

    public static class Input
    {
        static Vector3 nextPosition;
        static bool nextDown, nextUp, down, up, held;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The pointer goes down or up at that screen point on the next frame.</summary>
        public static void Mouse(bool press, float x, float y)
        {
            nextPosition = new Vector3(x, y, 0);
            if (press) nextDown = true; else nextUp = true;
        }

        internal static void BeginFrame()
        {
            mousePosition = nextPosition;
            down = nextDown; up = nextUp;
            if (down) held = true;
            nextDown = nextUp = false;
        }

        internal static void EndFrame()
        {
            if (up) held = false;
            down = up = false;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && (held || down); }
        /// <summary>
        /// Keyboard, axes and touch always read as idle here, and only mouse button 0, fed through
        /// Mouse, is simulated, while Unity reads real devices.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static float GetAxis(string axis) { return 0; }
        public static int touchCount { get { return 0; } }
    }

    public enum KeyCode { None, Space, Escape, Return, Mouse0 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage { English, Russian, Ukrainian, German, French, Spanish, Unknown }

    public static class Application
    {
        /// <summary>Builds scene n (0 Lobby, 1 Game); set by the player.</summary>
        public static Action<int> SceneLoader;

        public static int loadedLevel { get; set; }
        public static string loadedLevelName { get; set; }
        /// <summary>
        /// Fixed values whatever machine runs the code, while Unity reports the actual platform and
        /// bundle identifier.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string bundleIdentifier { get { return "com.blocks.game"; } }
        public static bool isMobilePlatform { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BlockGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language is taken from the LANG variable, and only Russian and Ukrainian are
                // told apart from English, while Unity asks the operating system.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (lang.StartsWith("uk")) return SystemLanguage.Ukrainian;
                return SystemLanguage.English;
            }
        }

        public static void LoadLevel(int index)
        {
            Loop.Clear(false);
            loadedLevel = index;
            SceneLoader?.Invoke(index);
        }

        /// <summary>
        /// Quit does nothing here, while Unity's player exits; OpenURL only logs the link instead
        /// of opening it.
        /// </summary>
        public static void Quit() { }
        public static void OpenURL(string url) { Debug.Log("Open " + url); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> registered = new Dictionary<string, List<Object>>();

        /// <summary>Registers an object under a resources path, as a scene's assets are.</summary>
        public static void Register(string path, Object obj)
        {
            if (!registered.TryGetValue(path, out var list)) registered[path] = list = new List<Object>();
            list.Add(obj);
        }

        /// <summary>
        /// Only objects passed to Register are found, while Unity loads assets from the Resources
        /// folders in the build.
        /// </summary>
        public static Object[] LoadAll(string path)
        {
            return registered.TryGetValue(path, out var list) ? list.OrderBy(o => o.name, StringComparer.Ordinal).ToArray() : new Object[0];
        }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }
        public static Object Load(string path)
        {
            int slash = path.LastIndexOf('/');
            string folder = slash < 0 ? "" : path.Substring(0, slash);
            return LoadAll(folder).FirstOrDefault(o => o.name == path.Substring(slash + 1));
        }
        public static void Clear() { registered.Clear(); }
    }
}

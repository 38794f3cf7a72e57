// Stand-in for the Unity player (UnityEngine): the frame loop with simulated game time, scene
// loading, coroutines, InvokeRepeating and destruction, and the static services the scripts call:
// Time, Debug, Application, Screen, Input, PlayerPrefs and Resources. Output is text on standard
// output. The host program builds each scene (LevelBuilder) and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<(GameObject target, float time)> doomed = new List<(GameObject, float)>();
        internal static long frame;
        static string pending_level;

        /// <summary>Builds the named scene: the host sets it.</summary>
        public static Action<string> LevelBuilder = name => { };
        public static bool QuitRequested;

        internal class Invoke
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float next, rate;
        }

        public static IEnumerable<GameObject> SceneObjects => scene.ToList();

        public static void Log(string line) => Console.Out.WriteLine(line);

        /// <summary>Takes an object and its children out of the scene: a prefab is never started or
        /// updated, and Instantiate copies it into the scene.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            scene.Remove(root);
            foreach (Transform child in root.transform) MakePrefab(child.gameObject);
            return root;
        }

        /// <summary>Starts a new world: an empty scene at time zero.</summary>
        public static void Reset()
        {
            unload();
            frame = 0;
            pending_level = null;
            QuitRequested = false;
            reported.Clear();
            Input.Clear();
            Input.Axes.Clear();
            AudioSource.Played.Clear();
            Application.platform = RuntimePlatform.WindowsPlayer;
            Screen.reset();
            RenderSettings.fog = true;
        }

        static void unload()
        {
            foreach (var o in scene.ToList()) destroy_object(o);
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            answers.Clear();
            Physics.Clear();
        }

        public static void Load(string name)
        {
            unload();
            Log("scene " + name);
            LevelBuilder(name);
        }

        internal static void load_level(string name) => pending_level = name;

        static readonly List<Action> answers = new List<Action>();

        /// <summary>An outside service's answer, which the game hears on the next frame.</summary>
        internal static void answer_later(Action answer) => answers.Add(answer);

        public static void RunFrame()
        {
            frame++;
            var objects = scene.ToList();
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (!b.main_done && b.gameObject.activeInHierarchy && !b.destroyed) { b.main_done = true; message(b, "Main"); }
            foreach (var b in behaviours)
                if (b.main_done && !b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.started = true;
                    if (message(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            each_running(behaviours, "Update");
            foreach (var co in coroutines.ToList())
            {
                if (!alive(co.owner)) coroutines.Remove(co);
                else if (frame >= co.resume_frame && Time.time >= co.resume_time - 1e-4f && (co.www == null || co.www.finish()))
                    step(co);
            }
            foreach (var invoke in invokes.ToList())
            {
                if (!alive(invoke.owner)) invokes.Remove(invoke);
                else if (Time.time >= invoke.next - 1e-4f) { invoke.next += invoke.rate; call(invoke.owner, invoke.method, null); }
            }
            foreach (var answer in answers.ToList())
            {
                answers.Remove(answer);
                try { answer(); }
                catch (Exception e) { report(e.GetBaseException(), answer.Method); }
            }
            each_running(behaviours, "LateUpdate");
            // Bodies move and trigger messages are sent here, after LateUpdate, once per rendered
            // frame. Unity steps physics before Update, at its own fixed rate.
            Physics.step(objects);
            foreach (var d in doomed.ToList())
                if (Time.time >= d.time - 1e-4f) { doomed.Remove(d); destroy_tree(d.target); }
            Input.Clear();
            if (pending_level != null) { string name = pending_level; pending_level = null; Load(name); }
        }

        static bool alive(MonoBehaviour owner) => owner && owner.gameObject && owner.gameObject.activeInHierarchy;

        static void each_running(List<MonoBehaviour> behaviours, string name)
        {
            foreach (var b in behaviours)
                if (b.started && b.enabled && alive(b)) message(b, name);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static object message(Component target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length == args.Length)
                    .OrderByDescending(m => depth(m.DeclaringType)).FirstOrDefault();
            return method == null ? null : call(target, method, args);
        }

        static int depth(Type t) => t == null ? 0 : 1 + depth(t.BaseType);

        /// <summary>Calls a script's method; an exception is reported as Unity's console would
        /// show it, and the game goes on.</summary>
        internal static object call(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { report(e.InnerException, method); }
            return null;
        }

        static readonly HashSet<string> reported = new HashSet<string>();

        /// <summary>Shows each error once, as Unity's console does when it collapses repeats.</summary>
        static void report(Exception e, MethodBase where)
        {
            string error = $"error: {e.GetType().Name} in {where.DeclaringType.Name}.{where.Name}: {e.Message}";
            if (reported.Add(error)) Log(error);
        }

        internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            step(co);
            return co;
        }

        static void step(Coroutine co)
        {
            bool more = false;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { report(e, co.routine.GetType().GetMethod("MoveNext")); }
            if (!more) { coroutines.Remove(co); return; }
            object current = co.routine.Current;
            co.resume_frame = (int)frame + 1;
            // Any other yielded value, such as a Coroutine, resumes on the next frame here. Unity
            // waits for a yielded Coroutine to finish before resuming.
            co.resume_time = current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            co.www = current as WWW;
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }

        internal static void destroy_at(GameObject target, float delay)
        {
            if (target) doomed.Add((target, Time.time + delay));
        }

        static void destroy_tree(GameObject target)
        {
            if (!target) return;
            foreach (Transform child in target.transform) destroy_tree(child.gameObject);
            target.transform.parent = null;
            destroy_object(target);
            scene.Remove(target);
        }

        /// <summary>As Unity does, sends OnDestroy to each behaviour that has been awake, then
        /// destroys the object and its components.</summary>
        static void destroy_object(GameObject target)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().Where(b => b.main_done && !b.destroyed).ToList())
                message(b, "OnDestroy");
            target.destroyed = true;
            target.components.ForEach(c => c.destroyed = true);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Game time is the frame count at 30 frames per second and never reads the clock, and
        /// deltaTime is always 1/30. In Unity both follow the real elapsed time.
        /// </summary>
        public static float time => (float)(PlayerLoop.frame / 30.0);
        public static float deltaTime => PlayerLoop.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => PlayerLoop.Log(message?.ToString() ?? "Null");
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, WindowsWebPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static void LoadLevel(string name) => PlayerLoop.load_level(name);
        public static void Quit() { PlayerLoop.Log("quit"); PlayerLoop.QuitRequested = true; }
        /// <summary>
        /// Only logs the address here, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => PlayerLoop.Log("open " + url);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        internal static void reset() => (width, height) = (1280, 720);

        /// <summary>
        /// The fullscreen argument is ignored here, whereas Unity switches the display mode with
        /// it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            PlayerLoop.Log($"resolution {width}x{height}");
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the host hands it on: axes are held, keys, touches and a mouse button
    /// release last for the next frame.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> KeysDown = new HashSet<string>();
        public static readonly List<Touch> Touches = new List<Touch>();
        public static bool MouseUp;
        public static Vector3 mousePosition;

        internal static void Clear()
        {
            KeysDown.Clear();
            Touches.Clear();
            MouseUp = false;
        }

        /// <summary>
        /// An axis the host never set reads as 0 here, unlike Unity, which throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyDown(string name) => KeysDown.Contains(name);
        /// <summary>
        /// Only button 0 can ever report a release here, while Unity reports the other mouse
        /// buttons too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && MouseUp;
        public static Touch[] touches => Touches.ToArray();
        public static int touchCount => Touches.Count;
    }

    /// <summary>Saved settings, kept in a text file of "key type value" lines, so a second launch
    /// goes on from the first. The environment setting PLAYERPREFS names the file.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split(' ', 3);
                if (parts.Length < 3) continue;
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                    : parts[1] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
            }
        }

        static void ensure_open()
        {
            if (file == null) Open(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt");
        }

        static T get<T>(string key, T missing)
        {
            ensure_open();
            return values.TryGetValue(key, out var v) && v is T t ? t : missing;
        }

        static void set(string key, object value)
        {
            ensure_open();
            values[key] = value;
            // The whole file is rewritten on every set here. Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(file, Lines);
        }

        public static IEnumerable<string> Lines
        {
            get
            {
                ensure_open();
                return values.Select(kv => $"{kv.Key} {(kv.Value is int ? "int" : kv.Value is float ? "float" : "string")} "
                    + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).ToList();
            }
        }

        public static int GetInt(string key) => get(key, 0);
        public static float GetFloat(string key) => get(key, 0f);
        public static string GetString(string key) => get(key, "");
        public static void SetInt(string key, int value) => set(key, value);
        public static void SetFloat(string key, float value) => set(key, value);
        public static void SetString(string key, string value) => set(key, value);
    }

    public static class Resources
    {
        /// <summary>Reads path + ".png" from the game's Resources folder; null when it is missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only .png files can load here, and any T other than Texture or Object gives null.
            // Unity loads assets of every kind.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? Texture2D.from_png(File.ReadAllBytes(file), path) as T : null;
        }
    }
}

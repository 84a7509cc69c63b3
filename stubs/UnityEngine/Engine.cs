// Stand-in for the game engine's runtime (UnityEngine): the scene, the frame loop that wakes,
// starts and ticks the scripts, messages, coroutines, time, input, screen, saved settings,
// level loading and the log. Engine is this stand-in's own entry for the start and the tests:
// they build a scene in code, mark prefabs and tick frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        /// <summary>Every line the log received, oldest first.</summary>
        public static readonly List<string> log = new List<string>();

        /// <summary>Keeps the object (and its children) out of the scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Empties the scene and puts time, input, screen, settings and log back to a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) foreach (Object o in g.components.Append<Object>(g)) o.destroyed = true;
            objects.Clear(); pendingDestroys.Clear(); coroutines.Clear(); contacts.Clear(); ignoredLayers.Clear(); log.Clear();
            GUI.drawn.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
            Input.Reset(); PlayerPrefs.DeleteAll();
            Screen.width = 1280; Screen.height = 720;
            Application.loadedLevelName = "";
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Tick(dt);
        }

        /// <summary>One frame: Awake, mouse clicks, Start, Update, coroutines, animation and audio,
        /// triggers, OnGUI, then the pending Destroys.</summary>
        public static void Tick(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (GameObject g in Active().ToList()) AwakeHierarchy(g);
            if (Input.GetMouseButtonDown(0) && Camera.main
                && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                Deliver(hit.collider.gameObject, "OnMouseDown", null);
            foreach (Behaviour b in Running(false))
            {
                if (!b.enabled || b.destroyed) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in Running(true)) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.Ready()) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Component c in Active().SelectMany(g => g.components).ToList())
            {
                if (c is Animation a && a.enabled) a.Advance(Time.deltaTime);
                if (c is AudioSource s && s.enabled) s.Advance(Time.deltaTime);
            }
            // Trigger messages are sent here after Update, coroutines and animation, for any
            // overlapping pair where either collider is a trigger; Unity sends them from its
            // physics step before Update, and only when one of the pair has a Rigidbody or
            // CharacterController.
            Triggers();
            GUI.drawn.Clear();
            // Each script's OnGUI runs once per frame here; Unity calls OnGUI several times a
            // frame, at least once for layout and once for repaint.
            foreach (Behaviour b in Running(true)) { GUI.BeginCall(); Call(b, "OnGUI"); }
            foreach (var d in pendingDestroys.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        /// <summary>Sends OnApplicationPause to every script, as the device does when the game is
        /// sent to the background or comes back.</summary>
        public static void Pause(bool pause) => Broadcast("OnApplicationPause", pause);

        internal static void Broadcast(string method, object value)
        {
            foreach (GameObject g in Active().ToList()) Deliver(g, method, value);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.prefab);
        internal static IEnumerable<GameObject> Active() => SceneObjects().Where(g => g.activeInHierarchy);
        internal static IEnumerable<GameObject> Hierarchy(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Hierarchy(c.gameObject)));

        static List<Behaviour> Running(bool started) =>
            Active().SelectMany(g => g.components).OfType<Behaviour>()
                .Where(b => b.enabled && b.awoken && b.started == started).ToList();

        internal static void AwakeHierarchy(GameObject root)
        {
            if (root.transform.root.gameObject.prefab) return;
            foreach (GameObject g in Hierarchy(root).Where(g => g.activeInHierarchy))
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (!b.awoken && !b.destroyed)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
        }

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CloneHierarchy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (GameObject part in Hierarchy(g).ToList())
                {
                    foreach (Component c in part.components) c.destroyed = true;
                    part.destroyed = true;
                    objects.Remove(part);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static MethodInfo Find(Type type, string name, object value)
        {
            int kind = value == null ? 0 : 1;
            if (!methods.TryGetValue((type, name, kind), out MethodInfo found))
            {
                var all = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name).ToList();
                found = all.FirstOrDefault(m => m.GetParameters().Length == kind) ?? all.FirstOrDefault(m => m.GetParameters().Length == 1 - kind);
                methods[(type, name, kind)] = found;
            }
            if (found != null && found.GetParameters().Length == 1)
            {
                Type p = found.GetParameters()[0].ParameterType;
                if (value == null ? p.IsValueType : !p.IsInstanceOfType(value)) return null;
            }
            return found;
        }

        /// <summary>Calls the method on every script of the object; true when one had it.</summary>
        internal static bool Deliver(GameObject target, string method, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                received |= Call(b, method, value);
            return received;
        }

        static bool Call(Behaviour b, string method, object value = null)
        {
            MethodInfo m = b.destroyed ? null : Find(b.GetType(), method, value);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            co.wait = co.routine.Current is IEnumerator nested ? StartCoroutine(co.owner, nested) : co.routine.Current;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        static void Triggers()
        {
            var colliders = Active().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.transform.root != b.transform.root
                        && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) && Collider.Overlap(a, b))
                        now.Add((a, b));
                }
            foreach (var pair in now)
                Contact(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
                Contact(pair, "OnTriggerExit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Contact((Collider a, Collider b) pair, string message)
        {
            if (pair.a && pair.b) Deliver(pair.a.gameObject, message, pair.b);
            if (pair.a && pair.b) Deliver(pair.b.gameObject, message, pair.a);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-5f;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.done;
                default: return Time.frameCount > frame;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304,
    }

    /// <summary>Input as the start or a test sets it: what is pressed now counts as pressed
    /// down for the next frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> mouse = new HashSet<int>(), mouseDown = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButton(string name, bool held) => Press(buttons, buttonsDown, name, held);
        public static void SetKey(KeyCode key, bool held) => Press(keys, keysDown, key, held);
        public static void SetMouseButton(int button, bool held) => Press(mouse, mouseDown, button, held);

        static void Press<T>(HashSet<T> held, HashSet<T> down, T what, bool on)
        {
            if (on && held.Add(what)) down.Add(what);
            if (!on) held.Remove(what);
        }

        /// <summary>
        /// GetAxis returns the set value with no smoothing, the same as GetAxisRaw; Unity's GetAxis
        /// eases keyboard and joystick axes toward the input.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Names parse as KeyCode member names, ignoring case, so "space" works, but Unity's own
        /// names such as "up" or "left shift" give false here.
        /// </summary>
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
        public static bool GetMouseButton(int button) => mouse.Contains(button);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);

        internal static void EndFrame()
        {
            buttonsDown.Clear(); keysDown.Clear(); mouseDown.Clear();
        }

        internal static void Reset()
        {
            axes.Clear(); buttons.Clear(); keys.Clear(); mouse.Clear(); EndFrame();
            mousePosition = Vector3.zero; touchCount = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        /// <summary>
        /// The fullscreen flag is ignored and the size changes at once; Unity applies both when the
        /// current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height;
        }
    }

    /// <summary>
    /// Values live only in memory for this run, and Reset clears them; Unity keeps PlayerPrefs on
    /// disk between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>There are no scene files: loading a level records its name and logs it.</summary>
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Always reports LinuxPlayer, whatever the host; Unity reports the platform the game
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Every scene object stays as it is; Unity's LoadLevel destroys the current scene's
        /// objects, except those kept with DontDestroyOnLoad, after the current frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("LoadLevel: " + name);
        }

        /// <summary>
        /// The operation is done at once, so a coroutine yielding it resumes on its next check;
        /// Unity's completes over later frames.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new AsyncOperation { isDone = true };
        }

        /// <summary>
        /// Only sends OnApplicationQuit to active scripts and keeps running; Unity's Quit ends the
        /// player, and is ignored in the editor.
        /// </summary>
        public static void Quit() => Engine.Broadcast("OnApplicationQuit", null);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);

        static void Write(string line)
        {
            Engine.log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Resources
    {
        /// <summary>The art is missing: every name gives a blank placeholder texture.</summary>
        public static Object Load(string path) => new Texture2D(1, 1) { name = path };
    }
}

// Stand-in for the game engine's camera, GUI, textures, materials, renderers, animation, audio
// and network ping (UnityEngine). Nothing is drawn: what OnGUI draws each frame is kept in
// GUI.drawn for the start and the tests to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Active().Where(g => g.tag == "MainCamera")
            .Select(g => (Camera)g.GetComponent(typeof(Camera))).FirstOrDefault(c => c && c.enabled);
        public static Camera mainCamera => main;

        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Screen.width / 2f + local.x / local.z * Focal, Screen.height / 2f + local.y / local.z * Focal, local.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var local = new Vector3((s.x - Screen.width / 2f) / Focal, (s.y - Screen.height / 2f) / Focal, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Material source)
        {
            if (source is null) return;
            name = source.name; mainTexture = source.mainTexture;
            foreach (var f in source.floats) floats[f.Key] = f.Value;
        }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material own;

        /// <summary>This renderer's own copy of its material.</summary>
        public Material material
        {
            // The copy is made on first read as in Unity, but sharedMaterial still gives the old
            // material here, whereas in Unity sharedMaterial then returns the copy.
            get => own ?? (own = new Material(sharedMaterial));
            set => own = value;
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            var s = (Renderer)source;
            enabled = s.enabled;
            sharedMaterial = s.own ?? s.sharedMaterial;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    public class GUISkin : Object { }

    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    /// <summary>One control drawn by OnGUI, in screen pixels from the top left.</summary>
    public class GUIDrawn
    {
        public string control, text;
        public Rect rect;
        public Texture texture;
        public override string ToString() => control + " " + rect + (text != null ? " \"" + text + "\"" : "") + (texture is null ? "" : " " + texture.name);
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<GUIDrawn> drawn = new List<GUIDrawn>();
        public static GUISkin skin;
        public static int depth;
        public static string tooltip = "";
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        internal static void BeginCall()
        {
            tooltip = "";
            groups.Clear();
        }

        static Rect Place(Rect r)
        {
            Vector2 o = groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
            return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
        }

        static Rect Record(string control, Rect r, string text, Texture texture)
        {
            Rect placed = Place(r);
            drawn.Add(new GUIDrawn { control = control, rect = placed, text = text, texture = texture });
            return placed;
        }

        public static void Label(Rect position, string text) => Record("Label", position, text, null);
        public static void DrawTexture(Rect position, Texture image) => Record("DrawTexture", position, null, image);

        /// <summary>True when a click lands in it; the mouse over it shows its tooltip.</summary>
        public static bool Button(Rect position, GUIContent content)
        {
            Rect placed = Record("Button", position, content.text, null);
            bool over = placed.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
            if (over) tooltip = content.tooltip;
            // True on the frame the button goes down; Unity's GUI.Button returns true when the
            // button is released over it.
            return over && Input.GetMouseButtonDown(0);
        }

        public static void BeginGroup(Rect position)
        {
            Rect placed = Place(position);
            groups.Push(new Vector2(placed.x, placed.y));
        }

        public static void EndGroup() => groups.Pop();
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1, time;
        public bool enabled;
        public string name => clip.name;
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip };
            if (this.clip is null) this.clip = clip;
        }

        /// <summary>Plays the clip from its start unless it already plays, and stops the others.</summary>
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states.Values.Where(o => o != s)) { other.enabled = false; other.time = 0; }
            s.enabled = true;
            return true;
        }

        public bool Play() => !(clip is null) && Play(clip.name);
        /// <summary>
        /// Switches at once with no fade, whereas Unity blends the weights over 0.3 s by default.
        /// </summary>
        public void CrossFade(string name) => Play(name);

        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; }
        }

        /// <summary>A looping clip wraps; any other stops at its length.</summary>
        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                if (s.time < s.length) continue;
                // PingPong and ClampForever stop and rewind here; Unity plays PingPong back and
                // forth and holds ClampForever at its last frame while it stays enabled.
                if (s.clip.wrapMode == WrapMode.Loop && s.length > 0) s.time %= s.length;
                else { s.enabled = false; s.time = 0; }
            }
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            var s = (Animation)source;
            enabled = s.enabled;
            clip = s.clip;
            states = s.states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, speed = p.Value.speed });
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1, volume = 1, panLevel = 1, time;
        public bool isPlaying { get; private set; }

        public void Play() { time = 0; isPlaying = !(clip is null); }
        public void Stop() { time = 0; isPlaying = false; }

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            time += dt * pitch;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else Stop();
        }
    }

    /// <summary>A real ICMP ping of the address, from .NET's own Ping.</summary>
    public class Ping
    {
        volatile bool done;
        int ms = -1;
        public string ip { get; }
        public bool isDone => done;
        /// <summary>The round trip in milliseconds, -1 when no answer came.</summary>
        public int time => ms;

        public Ping(string address)
        {
            ip = address;
            new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000).ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion && t.Result.Status == System.Net.NetworkInformation.IPStatus.Success)
                    ms = (int)t.Result.RoundtripTime;
                done = true;
            });
        }
    }
}

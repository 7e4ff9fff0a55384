// Stand-in for the Unity engine: the components, assets and services that the game's scripts
// call, each doing the engine's work in its plainest form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
    }

    public static class Input {
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetButtonDown(string buttonName) {
            // Any name but "Fire1" gives false in this stub, whereas Unity throws an
            // ArgumentException for a button name that the input settings do not define.
            return buttonName == "Fire1" && Host.fire;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    /// <summary>Orthographic, looking along +z.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault();

        private float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x + halfWidth) / (2 * halfWidth) * Screen.width, (p.y - c.y + orthographicSize) / (2 * orthographicSize) * Screen.height, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x - halfWidth + p.x / Screen.width * 2 * halfWidth, c.y - orthographicSize + p.y / Screen.height * 2 * orthographicSize, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)));
        }
    }

    public class TextAsset : Object {
        public TextAsset(string text) {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources {
        /// <summary>A TextAsset is read from Resources/path.* beside the program; other assets are what the host keeps.</summary>
        public static T Load<T>(string path) where T : Object {
            if (typeof(T) != typeof(TextAsset)) return Host.Load(path) as T;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public class Shader : Object {
        public static Shader Find(string name) {
            // Every name gives a new Shader here, whereas Unity returns null for a shader it
            // cannot find.
            return new Shader { name = name };
        }
    }

    public class Texture : Object {
        public TextureWrapMode wrapMode;
    }

    public enum TextureWrapMode { Repeat }

    public class Texture2D : Texture {
        private readonly int width;
        private readonly Color[] pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) {
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y) {
            return pixels[y * width + x];
        }

        public void Apply() { }
    }

    public class Material : Object {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;

        public Material() { }

        public Material(Material source) {
            shader = source.shader;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Color color {
            get { return properties.TryGetValue("_Color", out object c) ? (Color) c : Color.white; }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value) {
            properties[name] = value;
        }

        public void SetFloat(string name, float value) {
            properties[name] = value;
        }

        public float GetFloat(string name) {
            return properties.TryGetValue(name, out object f) ? (float) f : 0;
        }

        public void SetTexture(string name, Texture value) {
            properties[name] = value;
        }
    }

    public class Renderer : Component {
        public Material material = new Material();

        internal override Component Copy() {
            Renderer r = (Renderer) base.Copy();
            r.material = new Material(material);
            return r;
        }
    }

    public class SpriteRenderer : Renderer {
        public bool flipX;
    }

    /// <summary>One state on layer 0, with a name and a length in seconds, whose time runs with the frames.</summary>
    public class Animator : Behaviour {
        private Dictionary<string, int> integers = new Dictionary<string, int>();
        public string stateName = "";
        public float stateLength = 1;
        internal float time;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo(stateName, stateLength, time / stateLength);
        }

        /// <summary>
        /// The hash and the layer are ignored in this stub: only the one state's time is set,
        /// whereas Unity switches to the state with that hash.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) {
            time = normalizedTime * stateLength;
        }

        public void SetInteger(string name, int value) {
            integers[name] = value;
        }

        public int GetInteger(string name) {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

        internal override Component Copy() {
            Animator a = (Animator) base.Copy();
            a.integers = new Dictionary<string, int>(integers);
            return a;
        }
    }

    public struct AnimatorStateInfo {
        private readonly string name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime) {
            this.name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }
        public float normalizedTime { get; }
        /// <summary>
        /// This uses string.GetHashCode, not Unity's Animator.StringToHash, so the values differ
        /// from Unity's and can change from one run to the next.
        /// </summary>
        public int shortNameHash => name.GetHashCode();

        public bool IsName(string name) {
            return this.name == name;
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;

        public void AddForce(Vector2 force) {
            // The force is added straight to the velocity, with no mass and no time step, unlike
            // Unity's Rigidbody2D.AddForce.
            velocity += force;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of size around its object's position.</summary>
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        public bool OverlapPoint(Vector2 point) {
            return Math.Abs(point.x - transform.position.x) <= size.x / 2 && Math.Abs(point.y - transform.position.y) <= size.y / 2;
        }

        internal bool Overlaps(BoxCollider2D other) {
            Vector3 d = other.transform.position - transform.position;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D {
        internal Collision2D(GameObject gameObject) {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip) {
            // Nothing is played: the clip's name is written to the console, and the tests read it
            // from there.
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class GUI {
        public static void Label(Rect position, string text, GUIStyle style) {
            // Nothing is rendered: each call is recorded in Host.drawn. A background's first pixel
            // stands in for the colour, and the text colour is used where there is no background.
            Host.drawn.Add(new Drawn("Label", position, text, style.normal.background?.GetPixel(0, 0) ?? style.normal.textColor, style.fontSize));
        }

        public static void Box(Rect position, string text) {
            Host.drawn.Add(new Drawn("Box", position, text, new Color(), 0));
        }
    }

    public class GUIStyle {
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
        public int fontSize;
    }

    public class GUIStyleState {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public enum FontStyle { Normal, BoldAndItalic }
}

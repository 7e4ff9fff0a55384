// Stand-in for the Unity engine: the scene (objects, components, transforms) and, in Host, the
// frame loop that the host steps. Written from what the game's scripts call; no part of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public string name { get; set; }

        /// <summary>Clones a GameObject with its components; the clone is in the scene and gets Awake.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = (GameObject) original;
            GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (Component c in source.components.Skip(1)) clone.Add(c.Copy());
            clone.transform.position = position;
            foreach (Component c in clone.components.ToList()) Host.Call(c, "Awake");
            return clone;
        }

        /// <summary>Destroys a GameObject or one component after this frame's updates.</summary>
        public static void Destroy(Object obj) {
            Host.destroyed.Add(obj);
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        private bool active = true;
        public string tag = "Untagged";

        public GameObject(string name) {
            this.name = name;
            transform = Add(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            active = value;
        }

        public T GetComponent<T>() where T : class {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = Add(new T());
            if (inScene) Host.Call(c, "Awake");
            return c;
        }

        internal T Add<T>(T c) where T : Component {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) {
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy() {
            return (Component) MemberwiseClone();
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour {
        internal bool started;
    }

    public class Transform : Component, IEnumerable {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Finds a child by an "a/b/c" path of names, inactive children included.</summary>
        public Transform Find(string path) {
            Transform t = this;
            foreach (string n in path.Split('/')) t = t?.children.Find(c => c.gameObject.name == n);
            return t;
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// Not part of Unity: the stand-in's own frame loop and asset database, driven by the host
    /// (the example, the tests) in Unity's place.
    /// </summary>
    public static class Host {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static bool fire;

        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();

        /// <summary>The scene's root objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);

        public static void Reset() {
            objects.Clear();
            destroyed.Clear();
            assets.Clear();
            contacts.Clear();
            drawn.Clear();
            fire = false;
            Time.time = 0;
            Input.mousePosition = new Vector3();
        }

        /// <summary>
        /// Keeps an asset as Unity's asset database would: a GameObject leaves the scene (a prefab),
        /// and with a path Resources.Load finds it.
        /// </summary>
        public static T Asset<T>(T asset, string path = null) where T : Object {
            if (asset is GameObject prefab) {
                objects.Remove(prefab);
                prefab.inScene = false;
            }
            if (path != null) assets[path] = asset;
            return asset;
        }

        internal static Object Load(string path) {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        /// <summary>The pointer moves to screen pixel (x, y), y upward; one frame runs.</summary>
        public static void Point(float x, float y) {
            Input.mousePosition = new Vector3(x, y, 0);
            Step();
        }

        /// <summary>Fire1 is pressed at screen pixel (x, y); one frame runs.</summary>
        public static void Click(float x, float y) {
            fire = true;
            Point(x, y);
        }

        public static void Wait(float seconds) {
            for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) Step();
        }

        /// <summary>
        /// One frame: Start, Update, the 2D physics step, then the destroys of the frame, before
        /// OnGUI as Unity applies them before rendering.
        /// </summary>
        public static void Step(float deltaTime = 1 / 60f) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours) Call(b, "Update");

            foreach (Animator a in Live<Animator>()) a.time += deltaTime;
            foreach (Rigidbody2D r in Live<Rigidbody2D>())
                r.transform.position += new Vector3(r.velocity.x * deltaTime, r.velocity.y * deltaTime, 0);
            Contacts();

            foreach (Object o in destroyed) {
                if (o is GameObject g) Remove(g);
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            destroyed.Clear();

            drawn.Clear();
            foreach (MonoBehaviour b in Live<MonoBehaviour>()) Call(b, "OnGUI");
            fire = false;
        }

        private static void Remove(GameObject g) {
            objects.Remove(g);
            foreach (Transform child in g.transform) Remove(child.gameObject);
        }

        private static List<T> Live<T>() {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>Both objects of a pair of colliders get one message when they start to overlap.</summary>
        private static void Contacts() {
            List<BoxCollider2D> colliders = Live<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    } else {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            contacts = now;
        }

        private static void Send(GameObject g, string message, object arg) {
            foreach (Component c in g.components.ToList()) Call(c, message, arg);
        }

        /// <summary>Calls a Unity message, a method found by name; an exception is logged as Unity does.</summary>
        internal static void Call(Component c, string message, params object[] args) {
            MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            try {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    /// <summary>Not part of Unity: one thing that GUI drew, with the colour of its text or background.</summary>
    public record Drawn(string kind, Rect rect, string text, Color color, int fontSize);
}

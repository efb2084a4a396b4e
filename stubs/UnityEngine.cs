// A plain stand-in for the Unity engine (UnityEngine), not Unity itself: only the members that the
// game's scripts call, and the engine's own loop. No rendering, and no physics beyond box overlaps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // False once destroyed, so `GameObject.Find(name) == false` tells that nothing was found.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        // The object leaves at the end of the frame; the loop skips it from now on.
        public static void Destroy(GameObject obj) { obj.destroyed = true; }

        public static void DontDestroyOnLoad(GameObject target) { target.persistent = true; }

        // Copies the prefab's components with their field values, places the copy and runs its Awake.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored, and the clone starts active even from an inactive prefab
            // and gets Awake at once, unlike Unity, which gives an inactive original an inactive
            // clone and runs its Awake only once it is active.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                copy.components.Add(component.Clone(copy));
            }
            Engine.Send(copy.components, "Awake");
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Joins the active scene, as in Unity.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Sends no Awake, unlike Unity, which runs a script's Awake as soon as it is added to an
        /// active object; here a scene load or Instantiate sends it.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // An active object by name, or by a path such as "Floor/BlueSide" that ends its hierarchy.
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => ("/" + o.Path()).EndsWith("/" + name));

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();

        string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour script)
            {
                script.started = false;
            }
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Unity finds a script's messages by name, private ones too.
        internal void Send(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain stored value that does not follow the parent, unlike Unity's world position.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public void Translate(Vector3 translation) { position += translation; }
    }

    public class Rigidbody2D : Component { }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    // A box trigger of its transform's position and localScale.
    public class Collider2D : Component
    {
        /// <summary>
        /// Any two boxes trigger here, with no Rigidbody2D or trigger flag, unlike Unity, which
        /// needs both; boxes that only touch at an edge do not overlap.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.localScale, b = other.transform.localScale;
            return Math.Abs(transform.position.x - other.transform.position.x) * 2 < a.x + b.x
                && Math.Abs(transform.position.y - other.transform.position.y) * 2 < a.y + b.y;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2(0, 0);

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// All zeros in this stub, unlike Unity's identity, which has w = 1.
        /// </summary>
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 1, 0);
        public static Color magenta => new Color(1, 0, 1);
        public static Color cyan => new Color(0, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        // The frame's time scaled by timeScale; inside FixedUpdate, the fixed step.
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }

        public static void Quit() { isPlaying = false; }
    }

    /// <summary>
    /// The engine's own loop, which Unity runs for the game. Play starts an empty world on a scene;
    /// each Frame loads a pending scene, runs Start once, FixedUpdate with the 2D trigger messages for
    /// each fixed step of scaled time, then Update, and lets destroyed objects go.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static float fixedTime;

        public static void Play(string scene)
        {
            objects.Clear();
            touching.Clear();
            Time.time = fixedTime = 0;
            Time.timeScale = 1;
            Application.isPlaying = true;
            SceneManager.LoadScene(scene);
        }

        public static void Frame(float seconds)
        {
            if (!Application.isPlaying)
            {
                return;
            }
            SceneManager.LoadPending();
            float deltaTime = seconds * Time.timeScale;
            Time.time += deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedTime += deltaTime; fixedTime > Time.fixedDeltaTime - 0.0001f; fixedTime -= Time.fixedDeltaTime)
            {
                Send(Scripts().Where(s => s.started), "FixedUpdate");
                Triggers();
            }
            Time.deltaTime = deltaTime;
            Send(Scripts().Where(s => s.started), "Update");
            objects.RemoveAll(o => o.destroyed);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && o.activeInHierarchy);

        internal static void Send(IEnumerable<Component> components, string method, params object[] args)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Send(method, args);
            }
        }

        static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        // Both objects' scripts hear when two active boxes start or stop overlapping.
        static void Triggers()
        {
            List<Collider2D> boxes = Live().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Except(touching))
            {
                Send(a.gameObject.components, "OnTriggerEnter2D", b);
                Send(b.gameObject.components, "OnTriggerEnter2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(now))
            {
                Send(a.gameObject.components, "OnTriggerExit2D", b);
                Send(b.gameObject.components, "OnTriggerExit2D", a);
            }
            touching = now;
        }
    }
}

// Stand-in for the Unity engine, which cannot run here: only the members the game's scripts call.
// It keeps the scene's objects, runs Awake/OnEnable/Start/FixedUpdate/Update on them each frame,
// moves Rigidbody2D bodies and loads the scenes that the host (example/) registers. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || !a.Alive) && (b is null || !b.Alive);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        /// <summary>
        /// Destroys at once, unlike Unity, which defers destruction to the end of the frame;
        /// scripts on the object get no further calls here.
        /// </summary>
        public static void Destroy(GameObject target)
        {
            foreach (GameObject item in GameObject.all.ToArray())
            {
                if (item.transform.IsChildOf(target.transform))
                {
                    item.destroyed = true;
                    GameObject.all.Remove(item);
                }
            }
        }

        /// <summary>
        /// Copies the object with its components and children; references inside the copied tree
        /// point at the copies, and each copy gets its own lists.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Unlike Unity, the copy keeps the original's name without "(Clone)", and every field
            // is copied, private ones included, where Unity copies only serialized fields.
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && map.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                        else if (value is IList && !(value is Array))
                        {
                            field.SetValue(component, Activator.CreateInstance(value.GetType(), value));
                        }
                    }
                }
            }
            copy.transform.parent = parent;
            copy.transform.position = position;
            Engine.Wake(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            foreach (Component component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.awoken = clone.started = false;
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (GameObject child in GameObject.all.Where(g => g.transform.parent == original.transform).ToArray())
            {
                Copy(child, map).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, which runs Awake and OnEnable inside AddComponent on an active object,
        /// this waits for the next Engine.Wake, so fields set right after AddComponent still come
        /// before Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only the first activation wakes scripts here: a later SetActive(true) calls no OnEnable,
        /// and SetActive(false) calls no OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.Wake(this);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        internal override bool Alive => !gameObject.destroyed;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform item = transform; item != null; item = item.parent)
            {
                found.AddRange(item.gameObject.components.OfType<T>());
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls neither OnEnable nor OnDisable, as Unity would;
        /// Engine only skips disabled scripts in Start, FixedUpdate and Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform
    {
        public GameObject gameObject;
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds the parents' positions only; Unity also applies the parents' rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform root => parent == null ? this : parent.root;

        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s here; in Unity it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1, Mouse2 }

    /// <summary>
    /// Holds what the host sets for a frame: the keys pressed in it (cleared after it) and the axes.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool anyKeyDown => keysDown.Count > 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => keysDown.Contains(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Application
    {
        private static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// <summary>
        /// Settable here, and reading it creates the folder; in Unity this property is read-only.
        /// </summary>
        public static string persistentDataPath { get => Directory.CreateDirectory(path).FullName; set => path = value; }

        // This stand-in runs the game as a player build, never as the editor.
        public static bool isEditor => false;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;

        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first active camera, where Unity returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip : Object { }

    /// <summary>
    /// A device: it only prints what it plays or stops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Engine.Log("music plays: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Log("music stops");
        }

        public void PlayOneShot(AudioClip sound) => Engine.Log("sound plays: " + sound.name);
    }

    /// <summary>
    /// The host's side of the engine: scene loading and the frame loop.
    /// </summary>
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static Action<string> Log = Console.WriteLine;
        public static string scene;
        internal static string pending;

        /// <summary>
        /// Destroys every object but those kept by DontDestroyOnLoad, then builds the scene.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject item in GameObject.all.ToArray())
            {
                if (!item.transform.root.gameObject.kept)
                {
                    Object.Destroy(item);
                }
            }
            scene = name;
            scenes[name]();
            Wake();
        }

        /// <summary>
        /// Destroys everything, kept objects too, and clears input.
        /// </summary>
        public static void Reset()
        {
            GameObject.all.ForEach(item => item.destroyed = true);
            GameObject.all.Clear();
            Input.keysDown.Clear();
            Input.axes.Clear();
            scene = pending = null;
        }

        public static void Frame()
        {
            Wake();
            foreach (Behaviour item in Live())
            {
                if (!item.started)
                {
                    item.started = true;
                    Call(item, "Start");
                }
            }
            foreach (Behaviour item in Live())
            {
                // Runs once every frame here; Unity runs FixedUpdate zero or more times a frame,
                // by its fixed timestep.
                Call(item, "FixedUpdate");
            }
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Bodies only move by their velocity, with no gravity or collisions, unlike
                // Unity's 2D physics.
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            foreach (Behaviour item in Live())
            {
                Call(item, "Update");
            }
            Time.frameCount++;
            Input.keysDown.Clear();
            if (pending != null)
            {
                string name = pending;
                pending = null;
                LoadScene(name);
            }
        }

        /// <summary>
        /// Awake and OnEnable for each script (under the root, if given) whose object is active for
        /// the first time.
        /// </summary>
        internal static void Wake(GameObject root = null)
        {
            foreach (Behaviour item in Object.FindObjectsOfType<Behaviour>())
            {
                if (!item.awoken && (root == null || item.transform.IsChildOf(root.transform)))
                {
                    item.awoken = true;
                    Call(item, "Awake");
                    if (item.enabled)
                    {
                        Call(item, "OnEnable");
                    }
                }
            }
        }

        private static Behaviour[] Live() => Object.FindObjectsOfType<Behaviour>().Where(item => item.enabled).ToArray();

        // Finds the method as the engine does, private ones of base classes included.
        private static void Call(Behaviour target, string method)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (found != null)
                {
                    if (target.Alive)
                    {
                        found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                    return;
                }
            }
        }
    }
}

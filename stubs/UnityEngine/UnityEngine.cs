// A plain stand-in for the Unity engine (UnityEngine): only the members that the game's scripts
// call, and the host's part that the example and the tests drive (objects, frames, trigger
// contacts, scene loads). It renders nothing and has no physics but velocity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 1, 0, 1);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<(IEnumerator routine, int frame)> coroutines = new();

        // Runs to the first yield at once; Engine.Frame resumes it once a frame after that.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, Engine.frames));
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        // The sum of all rotations, so the host can read how far an object has turned.
        public Vector3 eulerAngles;

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        private bool ownMaterial;

        // The first use gives this renderer its own copy, which then is its sharedMaterial too.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material { color = sharedMaterial.color };
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {}

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // Mass 1: the force acts for this frame's deltaTime.
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class AudioClip
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        private float end;

        // Plays for the clip's length in unscaled seconds.
        public bool isPlaying => clip != null && Engine.time < end;

        public void PlayDelayed(float delay) => end = Engine.time + delay + (clip?.length ?? 0);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new();

        public static string GetString(string key) => values.GetValueOrDefault(key, "");
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void Quit() => Engine.Quitting = true;
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new();

        // A new object joins the active scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method of that name, whatever its access, on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Call(script, methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();
    }

    /// <summary>
    /// The host's part, what Unity itself does around the scripts: frames, trigger contacts and
    /// scene loads.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static string scene = "";
        internal static string nextScene;
        internal static float time;
        internal static int frames;

        // Told the scene's name after a load has emptied it, so that the host builds its objects.
        public static Action<string> SceneLoaded;
        public static bool Quitting { get; internal set; }

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.activeSelf);

        private static MonoBehaviour[] Scripts() => Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        internal static void Call(MonoBehaviour script, string name, object value)
        {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        private static void Each(string name)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                Call(script, name, null);
            }
        }

        /// <summary>Runs one frame of the given seconds on the active objects.</summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            frames++;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            Each("FixedUpdate");
            foreach (Rigidbody body in Active().Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Each("Update");
            foreach (MonoBehaviour script in Scripts())
            {
                foreach (var coroutine in script.coroutines.Where(c => c.frame < frames).ToArray())
                {
                    if (!coroutine.routine.MoveNext())
                    {
                        script.coroutines.Remove(coroutine);
                    }
                }
            }
            Each("LateUpdate");
            if (nextScene != null)
            {
                objects.Clear();
                scene = nextScene;
                nextScene = null;
                SceneLoaded?.Invoke(scene);
            }
        }

        /// <summary>
        /// Two objects touch: as on entering a trigger, when both are active, both colliders are
        /// enabled and one is a trigger, each object's scripts get OnTriggerEnter with the other's
        /// collider.
        /// </summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider colliderA = a.GetComponent<Collider>();
            Collider colliderB = b.GetComponent<Collider>();
            if (a.activeSelf && b.activeSelf && colliderA is { enabled: true } && colliderB is { enabled: true }
                && (colliderA.isTrigger || colliderB.isTrigger))
            {
                a.SendMessage("OnTriggerEnter", colliderB);
                b.SendMessage("OnTriggerEnter", colliderA);
            }
        }
    }
}

// Stand-in for the Unity engine: the members of UnityEngine that the game's scripts call, on .NET.
// Host is the player's own part, which no script calls: the clock that frames advance, and the touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        bool awoken, enabledNow, started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Call(this, "Awake");
            }
            if (enabledNow || !gameObject.activeInHierarchy) return;
            enabledNow = true;
            Host.Call(this, "OnEnable");
            if (!started)
            {
                started = true;
                Host.starting.Add(this);
            }
        }

        internal void Deactivate()
        {
            if (!enabledNow) return;
            enabledNow = false;
            Host.running.RemoveAll(c => c.owner == this);
            Host.Call(this, "OnDisable");
        }

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive object, but this stub starts it
        /// anyway. Like Unity, it runs the coroutine to its first yield at once.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Host.running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Host.running.Remove(routine);
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        /// <summary>An active object at the top of the scene, by name.</summary>
        public static GameObject Find(string name) =>
            Host.objects.Find(g => g.transform.parent == null && g.activeSelf && g.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Activate();
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(value);
        }

        void Propagate(bool on)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (on) behaviour.Activate();
                else behaviour.Deactivate();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Propagate(on);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Unity's SetParent keeps the world position by adjusting localPosition. This stub leaves
        /// localPosition as it was, which Unity does only with worldPositionStays false.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>A child by its path below this one ("A/B"), inactive ones too; null when missing.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(c => c.gameObject.name == name);
                if (found == null) return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class RectTransform : Transform
    {
    }

    public record struct Vector3(float x, float y, float z);

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingFor;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready() => waitingFor switch
        {
            WaitForSeconds => Host.time >= resumeAt,
            UnityWebRequestAsyncOperation operation => operation.Wait(),
            _ => true,
        };

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                Host.running.Remove(this);
                return;
            }
            waitingFor = routine.Current;
            if (waitingFor is WaitForSeconds wait) resumeAt = Host.time + wait.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public float volume = 1;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>The image file the texture was loaded from.</summary>
        public readonly byte[] encoded;

        /// <summary>
        /// Unity's Texture2D has no constructor taking image bytes; it is made from a width and
        /// height and then filled by loading the image data.
        /// </summary>
        public Texture2D(byte[] encoded)
        {
            this.encoded = encoded;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity's Debug.Log goes to the Unity console and player log, while this stub writes to
        /// standard error.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Kept in memory for the life of the program.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>From min up to, but not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Application
    {
        /// <summary>
        /// This stub gives a StreamingAssets folder beside the program's binaries on every
        /// platform, whereas Unity's path depends on the platform.
        /// </summary>
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    /// <summary>
    /// What the Unity player does for the scripts: frames of 1/64 s on a clock of their own, Start
    /// before a behaviour's first frame, coroutines resumed once what they wait on is over, and the
    /// touch, which sends OnClick to the components of the object touched.
    /// </summary>
    public static class Host
    {
        public const double FrameSeconds = 1.0 / 64;
        public static double time;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        /// <summary>Forgets the scene, to build a new one.</summary>
        public static void Reset()
        {
            objects.Clear();
            starting.Clear();
            running.Clear();
        }

        /// <summary>Runs the frames of the given number of seconds.</summary>
        public static void Tick(double seconds)
        {
            for (int frames = (int)Math.Ceiling(seconds / FrameSeconds); frames > 0; frames--) Frame();
        }

        static void Frame()
        {
            time += FrameSeconds;
            foreach (MonoBehaviour behaviour in starting.ToArray())
            {
                if (!behaviour.gameObject.activeInHierarchy) continue;
                starting.Remove(behaviour);
                Call(behaviour, "Start");
            }
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (running.Contains(coroutine) && coroutine.Ready()) coroutine.Step();
            }
        }

        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray()) Call(behaviour, "OnClick");
        }

        internal static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Unity's Button has no OnClick method; it answers pointer clicks from the event system
        /// and only while interactable, which this stub does not check.
        /// </summary>
        void OnClick() => onClick.Invoke();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }
}

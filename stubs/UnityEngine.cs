// STAND-IN for the Unity engine, which can't be had here. It holds only the members that the scripts
// in src/ call, and what example/ needs to build a scene, and it runs in game time, not wall-clock
// time: Engine.Run plays frames of 1/60 s with a FixedUpdate every 0.02 s, so 300 s of play run in
// a moment. Every object is a UI object here: its transform is a RectTransform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A live copy of the object, with copies of its components, at that anchored position.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copy.name += "(Clone)";
            copy.live = true;
            copy.components = original.components.Select(c => c.CopyFor(copy)).ToList();
            copy.transform = copy.GetComponent<RectTransform>();
            ((RectTransform)copy.transform).anchoredPosition = position;
            copy.transform.rotation = rotation;
            Engine.Add(copy);
            return copy;
        }

        /// <summary>
        /// Takes a GameObject out of the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroyed = true;
        }

        /// <summary>
        /// Takes a GameObject out of the scene at the end of the frame t seconds of game time later.
        /// </summary>
        public static void Destroy(Object obj, float t) => Engine.DestroyLater((GameObject)obj, t);

        /// <summary>
        /// There are no scene loads here, so everything stays.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool live, destroyed;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; internal set; }

        /// <summary>
        /// A live object in the scene.
        /// </summary>
        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            transform = AddComponent<RectTransform>();
            if (live)
                Engine.Add(this);
        }

        /// <summary>
        /// Stand-in only: a prefab, the asset that Instantiate copies; it is not itself live.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (live && activeSelf)
                Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && live)
                components.ForEach(Engine.Awake);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Calls the named method, private ones too, after that many seconds of game time.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMax, anchoredPosition;

        /// <summary>
        /// Parents don't turn here, so the local rotation is the rotation.
        /// </summary>
        public Quaternion localRotation { get => rotation; set => rotation = value; }
    }

    public class Canvas : Behaviour { }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        /// <summary>
        /// There is no speaker here: the clip that plays is printed.
        /// </summary>
        public void Play() => Console.WriteLine($"AudioSource plays {clip.name} ({clip.length} s) at volume {volume}");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    /// <summary>
    /// A unit quaternion; x, y, z and w are its parts, not angles.
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>
        /// Turns z degrees about z, then x about x, then y about y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = Math.PI / 360;
            double cx = Math.Cos(x * h), sx = Math.Sin(x * h), cy = Math.Cos(y * h), sy = Math.Sin(y * h);
            double cz = Math.Cos(z * h), sz = Math.Sin(z * h);
            return new Quaternion
            {
                x = (float)(cy * sx * cz + sy * cx * sz),
                y = (float)(sy * cx * cz - cy * sx * sz),
                z = (float)(cy * cx * sz - sy * sx * cz),
                w = (float)(cy * cx * cz + sy * sx * sz),
            };
        }

        /// <summary>
        /// The x, y and z angles, each 0 to 360 degrees, that Euler turns into this rotation.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double d = 180 / Math.PI;
                float Degrees(double radians) => (float)((radians * d % 360 + 360) % 360);
                return new Vector3(Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
                    Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
                    Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public static class Mathf
    {
        /// <summary>
        /// One frame of a critically damped spring that reaches target in about smoothTime.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2 / smoothTime, dt = Time.deltaTime, offset = current - target;
            float drive = currentVelocity + omega * offset, decay = MathF.Exp(-omega * dt);
            currentVelocity = (currentVelocity - omega * drive * dt) * decay;
            return target + (offset + drive * dt) * decay;
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// max is left out.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);

        /// <summary>
        /// Both ends are in.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (source.Next(0x1000001) / (float)0x1000000);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static Compass compass { get; } = new Compass();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Stand-in only: the key is held down for the next frame.
        /// </summary>
        public static void Hold(KeyCode key) => held.Add(key);
    }

    /// <summary>
    /// Every Compass reads the one device compass.
    /// </summary>
    public class Compass
    {
        static float deviceTrue, deviceMagnetic;

        public bool enabled { get; set; }
        public float trueHeading => deviceTrue;
        public float magneticHeading => deviceMagnetic;

        /// <summary>
        /// Stand-in only: what the device's compass reads.
        /// </summary>
        public static void SetDeviceHeading(float magnetic, float trueHeading)
        {
            deviceMagnetic = magnetic;
            deviceTrue = trueHeading;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The device's screen, 1080 by 1920.
        /// </summary>
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application quits");
            Engine.HasQuit = true;
        }

        /// <summary>
        /// Prints the link that the device would open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>
    /// Kept in a file of key=value lines, so that a later run remembers them.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Stand-in only: the file that holds the prefs.
        /// </summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GhostTools", "playerprefs.txt");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? int.Parse(value) : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime => Engine.inFixedUpdate ? Engine.FixedStep : Engine.FrameStep;
    }

    /// <summary>
    /// Stand-in only: Unity's player loop. Each frame calls Start on behaviours not yet started, the
    /// FixedUpdates that are due, Update, the Invokes that are due, and takes out destroyed objects.
    /// </summary>
    public static class Engine
    {
        public const float FrameStep = 1f / 60, FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double due, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        static readonly List<(double due, GameObject target)> destroys = new List<(double, GameObject)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double time, fixedTime;
        internal static bool inFixedUpdate;

        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// An empty scene at time 0, the device at rest, as when the app starts.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            Input.held.Clear();
            Compass.SetDeviceHeading(0, 0);
            Screen.sleepTimeout = 0;
            time = fixedTime = 0;
            HasQuit = false;
        }

        /// <summary>
        /// Plays that many seconds of game time, or less when the app quits.
        /// </summary>
        public static void Run(float seconds)
        {
            double end = time + seconds;
            while (!HasQuit && time + FrameStep / 2 < end)
                Frame();
        }

        static void Frame()
        {
            time += FrameStep;
            inFixedUpdate = true;
            while (fixedTime + FixedStep <= time + 1e-9)
            {
                fixedTime += FixedStep;
                CallAll("FixedUpdate");
            }
            inFixedUpdate = false;
            CallAll("Update");
            for (int i; (i = invokes.FindIndex(c => c.due <= time)) >= 0;)
            {
                var call = invokes[i];
                invokes.RemoveAt(i);
                if (!call.target.gameObject.destroyed)
                    Call(call.target, call.method);
            }
            foreach (var due in destroys.Where(d => d.due <= time))
                due.target.destroyed = true;
            destroys.RemoveAll(d => d.due <= time);
            Input.held.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        static void CallAll(string method)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                for (int j = 0; go.activeSelf && j < go.components.Count; j++)
                {
                    if (go.components[j] is MonoBehaviour b && b.enabled)
                    {
                        if (!b.started)
                        {
                            b.started = true;
                            Call(b, "Start");
                        }
                        Call(b, method);
                    }
                }
            }
        }

        static void Call(Component target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            info?.Invoke(target, null);
        }

        internal static void Add(GameObject go)
        {
            objects.Add(go);
            if (go.activeSelf)
                go.components.ForEach(Awake);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken)
                return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay) => invokes.Add((time + delay, target, method));

        internal static void DestroyLater(GameObject target, float delay) => destroys.Add((time + delay, target));
    }
}

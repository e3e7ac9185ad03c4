// Stand-in for the Unity engine's rendering, animation, audio, particle, navigation and camera
// components and assets (UnityEngine). Nothing is drawn or played: each holds the values the scripts
// set and reports what was asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Rendering, animation, audio, particle, navigation, camera, input and asset types that only
    /// store what scripts set and record what was called. Nothing is drawn, animated, played or
    /// moved by them.
    /// </summary>
    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.ApplyDefaults(so);
            return so;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        public Material sharedMaterial;
        // reading gives this renderer its own copy, as the engine does
        public Material material
        {
            get
            {
                if (instance == null && sharedMaterial != null) instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return instance;
            }
            set { sharedMaterial = value; instance = null; }
        }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// Every state is 1 second long in this stub. Unity gives the length of the state's clip.
        /// </summary>
        public float length { get { return 1; } }
        public bool IsName(string name) { return state == name; }
    }
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string CurrentState = "";
        public List<string> Triggers = new List<string>();
        /// <summary>
        /// The trigger is only recorded, and the state never changes. Unity's Animator follows
        /// transitions.
        /// </summary>
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void Play(string stateName) { CurrentState = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = CurrentState }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public float pitch = 1;
        public List<AudioClip> Played = new List<AudioClip>();
        public void Play() { isPlaying = true; Played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip shot) { Played.Add(shot); }
    }

    public class Gradient
    {
        public Color Start = Color.white, End = Color.white;
    }
    public class ParticleSystem : Component
    {
        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public Gradient color { get { return system.lifetimeColor; } set { system.lifetimeColor = value; } }
        }
        internal Gradient lifetimeColor;
        public float duration = 1;
        float playedAt = -1;
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { system = this }; } }
        /// <summary>
        /// Playback ends once duration has passed, as if looping were off. Unity's default looping
        /// system keeps playing.
        /// </summary>
        public bool isPlaying { get { return playedAt >= 0 && Time.time - playedAt < duration; } }
        public void Play() { playedAt = Time.time; }
        public void Stop() { playedAt = -1; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, stoppingDistance;
        public bool updatePosition = true, updateRotation = true;
        Vector3? destination;
        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// The path is always accepted, but the agent never moves its transform here. Unity's agent
        /// moves the object itself when updatePosition is set.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void ResetPath() { destination = null; }
        // a straight path: full speed toward the destination until within the stopping distance
        public Vector3 desiredVelocity
        {
            get
            {
                if (!destination.HasValue) return Vector3.zero;
                Vector3 d = destination.Value - transform.position;
                d.y = 0;
                return d.magnitude <= Math.Max(stoppingDistance, 0.01f) ? Vector3.zero : d.normalized * speed;
            }
        }
    }
    public class NavMeshObstacle : Behaviour { }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        // The stand-in's screen is a top-down map of the ground: screen x is world x, screen y is world z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The projection, orthographic size and fieldOfView are ignored here, unlike Unity's
            // projection through the camera.
            return new Ray(new Vector3(position.x, transform.position.y + 1000, position.y), Vector3.down);
        }
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }
    public static class Input
    {
        // fed by the host
        public static Vector3 mousePosition;
        public static bool[] MouseButtons = new bool[3];
        public static List<Touch> Touches = new List<Touch>();
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
        public static bool GetMouseButton(int button) { return MouseButtons[button]; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        // a folder of this machine's own; the host may point it elsewhere
        public static string persistentDataPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArmyBattle");
    }

    public static class QualitySettings
    {
        public static int Level { get; private set; }
        public static void SetQualityLevel(int index) { Level = index; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout; }

    public static class Resources
    {
        // folder of the game's Resources; assets that aren't files are registered by the host
        public static string Root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset && type.IsInstanceOfType(asset)) return asset;
            // A sprite comes back even if no such file exists. Unity returns null for a missing
            // asset.
            if (type == typeof(Sprite)) return new Sprite { name = System.IO.Path.GetFileName(path) };
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(Root, path));
                if (System.IO.Directory.Exists(dir))
                    foreach (string file in System.IO.Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*"))
                        return new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public int order; public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine
{
    public static class AudioListener { public static bool pause; }
}

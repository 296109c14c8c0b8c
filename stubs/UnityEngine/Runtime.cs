// Stand-in for the engine's runtime services (UnityEngine): time, input, screen and camera, 2D
// physics hits, renderers, animator, resources, local file loading, application paths, logging,
// and the Android bridge (a device this machine lacks: each call is only written to the log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button (0) can report a press or release in this stub; buttons 1 and 2
        /// always give false here, whereas Unity reports them too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1500;
        public static int height { get; set; } = 3000;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        static string persistent;
        /// <summary>The project's Assets folder, found upward from the program's folder.</summary>
        public static string dataPath { get; set; } = FindAssets();
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// This stub returns a fixed value. Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath
        {
            get => persistent ?? (persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CatMerge"));
            set { persistent = value; Directory.CreateDirectory(value); }
        }

        static string FindAssets()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "StreamingAssets")))
                    return Path.Combine(dir.FullName, "Assets");
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may point it elsewhere.</summary>
        public static TextWriter output = Console.Error;
        public static void Log(object message) => output.WriteLine(message);
        public static void LogError(object message) => output.WriteLine("Error: " + message);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// This picks the first active and enabled camera in the scene, with no tag check. Unity's
        /// Camera.main takes the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.live.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
        float unitsPerPixel => 2 * orthographicSize / Screen.height;
        /// <summary>
        /// This maps points as for an unrotated orthographic camera, whatever the camera holds.
        /// Unity also applies the camera's rotation and perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / unitsPerPixel + Screen.width / 2f, (w.y - c.y) / unitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual bool Contains(Vector2 p) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(offset);
            return Math.Abs(p.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= size.y * Math.Abs(s.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Point query: the active collider under the point nearest the camera (on a tie,
        /// the one drawn last).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var order = Engine.DrawOrder().Select((g, i) => (g, i)).ToDictionary(p => p.g, p => p.i);
            // In this stub, direction, distance and any layer mask are not used; only colliders
            // that contain origin count. Unity casts along direction up to distance.
            Collider2D best = Engine.live.OfType<Collider2D>()
                .Where(c => c.isActiveAndEnabled && c.Contains(origin))
                .OrderBy(c => c.transform.position.z).ThenByDescending(c => order[c.gameObject]).FirstOrDefault();
            return new RaycastHit2D { collider = best };
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>One state a controller would play: it starts when the object is shown and, after
    /// stateLength seconds, exits, calling the state's behaviours.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public float stateLength = 1f;
        float stateStart = -1;

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;

        void OnEnable() => stateStart = Time.time;
        void Update()
        {
            if (stateStart < 0 || Time.time - stateStart < stateLength)
                return;
            stateStart = -1;
            foreach (StateMachineBehaviour b in behaviours)
                b.OnStateExit(this, new AnimatorStateInfo { length = stateLength }, 0);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static void Clear() => loaded.Clear();

        /// <summary>A prefab placeholder is Assets/Resources/PATH.prefab: a text file naming, one a
        /// line, the components of a blank object. Anything else (sprites) is absent: null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue(path, out Object found))
                return found;
            string file = Path.Combine(Application.dataPath, "Resources", path + ".prefab");
            if (!typeof(GameObject).IsAssignableFrom(systemTypeInstance) || !File.Exists(file))
                return null;
            var go = new GameObject(Path.GetFileName(path), true);
            foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                StandIn.Fill(go.AddComponent(StandIn.TypeNamed(line)));
            return loaded[path] = go;
        }
    }

    /// <summary>Loads a local file; the engine's file:// form is accepted.</summary>
    public class WWW
    {
        public readonly string url;
        public readonly string text;
        public WWW(string url)
        {
            this.url = url;
            text = File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url);
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log(string.Format("[android] new {0}({1})", className, string.Join(", ", args)));
        }
        public void CallStatic(string methodName, params object[] args) => Bridge(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(Bridge(methodName, args));
        public T GetStatic<T>(string fieldName) => Answer<T>(Bridge(fieldName, new object[0]));

        string Bridge(string member, object[] args)
        {
            string call = string.Format("{0}.{1}({2})", className, member, string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a)));
            Debug.Log("[android] " + call);
            return call;
        }
        /// <summary>No device answers: an object result is a handle named by the call, any other
        /// result the type's default.</summary>
        static T Answer<T>(string call) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call) : default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

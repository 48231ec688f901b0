// Stand-in for the Unity engine (UnityEngine), which is not on this machine. It holds only the members that the
// scripts and the start call, and does for them plainly what the engine does: objects, components, the frame loop
// with Awake/Start/Update/LateUpdate and coroutines, PlayerPrefs kept in memory, and blank assets. Physics is in Physics.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // A rotation kept as its Euler angles: the scripts only copy rotations from one transform to another.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public class Object
    {
        public string name;
    }

    public class Material : Object { }
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag is set here, with no OnEnable or OnDisable sent, unlike Unity, which sends
        /// them.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 angles;
        public Transform parent;
        /// <summary>
        /// Position here is a plain stored value that moving a parent does not change, unlike
        /// Unity, where it is the world position worked out through the parents.
        /// </summary>
        public Vector3 position { get; set; }

        public Vector3 eulerAngles
        {
            get => new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
            set => angles = value;
        }

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = eulerAngles };
            set => angles = value.eulerAngles;
        }

        // the direction the object faces on the flat course, from its yaw
        public Vector3 forward
        {
            get
            {
                var yaw = angles.y * Math.PI / 180;
                return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));
            }
        }

        public void Rotate(float x, float y, float z) => angles += new Vector3(x, y, z);

        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Next())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        // calls the script's own method of that name, public or not, as the engine's messages do
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wake;

        // runs the routine to its next yield; false once it has ended
        internal bool Next()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            wake = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The engine's player loop, which the start drives one frame at a time.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            // Awake waits here for the next Frame call after the object is made, unlike Unity,
            // which calls it when an active object is created or loaded.
            foreach (var script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Send("Awake");
            }
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Physics.Step(Time.deltaTime);
            Each("Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy || (Time.time >= coroutine.wake && !coroutine.Next()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Each("LateUpdate");
        }

        // drops every object of the scene with its coroutines
        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
        }

        // the scripts on the objects that are active
        public static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        static void Each(string message)
        {
            foreach (var script in Scripts().Where(s => s.started))
            {
                if (script.gameObject.activeInHierarchy)
                {
                    script.Send(message);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime is always 0.02 seconds here, unlike Unity, where it is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        /// <summary>
        /// Only prints the address here, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public class Canvas : Component
    {
        public float planeDistance;
    }

    public class Camera : Component
    {
        public float[] layerCullDistances;
    }

    public class AudioSource : Component
    {
        public bool mute;

        /// <summary>
        /// Prints the clip's name here and ignores volumeScale, unlike Unity, which plays the clip
        /// at that volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public class Renderer : Component
    {
        public Material material;
        public Material[] sharedMaterials;
        Material[] instances;

        // the renderer's own copies of its materials, as the engine makes them on first use
        public Material[] materials =>
            instances ??= sharedMaterials.Select(m => new Material { name = m.name + " (Instance)" }).ToArray();
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        readonly List<int[]> subMeshes = new List<int[]>();

        public int subMeshCount
        {
            get => subMeshes.Count;
            set { subMeshes.Clear(); subMeshes.AddRange(Enumerable.Repeat(new int[0], value)); }
        }

        public int[] triangles => subMeshes.SelectMany(t => t).ToArray();
        public int[] GetTriangles(int submesh) => subMeshes[submesh];
        public void SetTriangles(int[] triangles, int submesh) => subMeshes[submesh] = triangles;
    }

    // Social calls go to the platform that is active, as in the engine; Play Games makes itself that platform.
    public static class Social
    {
        /// <summary>
        /// Active starts null here, so Social calls made before a platform is set throw, unlike
        /// Unity, which falls back to its own default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // SinglePlayer names this namespace in a using line and uses nothing of it.
    public class GameCenterPlatform { }
}

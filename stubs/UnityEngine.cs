// Stand-in for the Unity engine's scripting API (UnityEngine), headless: only the members that the
// game's scripts, the start and the tests call. Nothing is drawn; Engine.cs runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        internal virtual bool alive => !destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool gone = a is null || !a.alive, otherGone = b is null || !b.alive;
            return gone || otherGone ? gone && otherGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be passed here: a component fails the cast, whereas Unity also
        /// accepts a component and returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform from = ((GameObject)(Object)original).transform;
            return Instantiate(original, from.position, from.rotation);
        }

        // Copies the object with its children and components; references inside the copy point at the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy((GameObject)(Object)original, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Value is Component component && !(component is Transform))
                {
                    // Every instance field, private ones too, is copied, while Unity copies only
                    // serialized fields; only Object and Object[] values are pointed into the
                    // copy, so lists keep references to the original.
                    for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(component, Remap(f.GetValue(pair.Key), copies));
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in copies.Values.ToArray())
                if (o is Component component) Engine.Send(component, "Awake");
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject from, Dictionary<Object, Object> copies)
        {
            GameObject to = new GameObject(from.name) { tag = from.tag };
            to.SetActive(from.activeSelf);
            to.transform.position = from.transform.position;
            copies[from] = to;
            copies[from.transform] = to.transform;
            foreach (Component c in from.components)
                if (!(c is Transform)) copies[c] = to.Add(c.GetType(), false);
            foreach (Transform child in from.transform.children)
                Copy(child.gameObject, copies).transform.parent = to.transform;
            return to;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy)) return copy;
            if (!(value is Object[] array)) return value;
            array = (Object[])array.Clone();
            for (int i = 0; i < array.Length; i++)
                if (array[i] is not null && copies.TryGetValue(array[i], out copy)) array[i] = copy;
            return array;
        }

        public static void Destroy(Object o) => Engine.doomed.Add(o);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.All<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal Component Add(Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (awake) Engine.Send(c, "Awake");
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's components.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        internal override bool alive => !destroyed && gameObject.alive;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        /// <summary>
        /// Searches inactive children too, unlike Unity's default, which returns only components on
        /// active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time)
        {
            Engine.After(time, () => { if (alive && gameObject.activeInHierarchy) Engine.Send(this, methodName); });
        }
    }

    public class Transform : Component
    {
        Vector3 at;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation;

        // Children move with their parent.
        public Vector3 position
        {
            get => at;
            set { foreach (Transform child in children) child.position += value - at; at = value; }
        }

        public Transform parent
        {
            get => up;
            // Null throws here, where Unity makes the transform a root, and the old parent keeps
            // this transform in its children, so it still moves with that parent.
            set { up = value; value.children.Add(this); }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            t = -2 * t * t * t + 3 * t * t;
            return to * t + from * (1 - t);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1);
                return v;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    // Held axes and clicks are set by the start.
    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool clicked;
        public static Vector3 mousePosition { get; private set; }
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        /// <summary>
        /// Only the left button (0) ever reports a press; Unity reports buttons 1 and 2 as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
        public static void Hold(string axisName, float value) => axes[axisName] = value;
        public static void Click(Vector3 at) { mousePosition = at; clicked = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, while Unity gives the current window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Set by the last camera to wake, whatever its tag; Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main;
        public float orthographicSize = 5;
        void Awake() => main = this;

        // An orthographic camera looking along +z.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    // Kept in the file that PLAYERPREFS_FILE names, between runs; without it, for this run only.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

        static Dictionary<string, string> all
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(file ?? ""))
                    foreach (string line in File.ReadAllLines(file)) prefs[line.Split('=')[0]] = line.Substring(line.IndexOf('=') + 1);
                return prefs;
            }
        }

        public static bool HasKey(string key) => all.ContainsKey(key);
        public static string GetString(string key) => HasKey(key) ? all[key] : "";
        public static int GetInt(string key) => HasKey(key) ? int.Parse(all[key]) : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void DeleteAll() { all.Clear(); Save(); }
        public static void SetString(string key, string value) { all[key] = value; Save(); }
        static void Save() { if (file != null) File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Logs the object and clip names instead of playing sound; it reads clip.name, so a
        /// missing clip throws here.
        /// </summary>
        public void Play() => Debug.Log(name + " plays " + clip.name);
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct Color
    {
        /// <summary>
        /// Both give the same empty value, unlike Unity's blue (0, 0, 1, 1) and red (1, 0, 0, 1).
        /// </summary>
        public static Color blue => new Color();
        public static Color red => new Color();
    }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        /// <summary>
        /// Logs "open " and the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("open " + url);
    }

    // A real HTTP GET. FBAPPS_URL sends the game's host to its address on this machine; without it
    // nothing is asked.
    public class WWW
    {
        static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string text, error;

        /// <summary>
        /// Blocks until the answer or the five-second timeout, so text and error are set when the
        /// constructor returns; Unity's WWW fills them in over later frames.
        /// </summary>
        public WWW(string url)
        {
            string local = Environment.GetEnvironmentVariable("FBAPPS_URL");
            if (local == null)
            {
                error = "FBAPPS_URL is not set";
                return;
            }
            try
            {
                HttpResponseMessage answer = http.GetAsync(url.Replace("https://fbapps.example", local.TrimEnd('/'))).Result;
                text = answer.Content.ReadAsStringAsync().Result;
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class DisallowMultipleComponent : Attribute { }

    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; internal set; } = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Stand-in for Google Play sign-in: signs in the user that GPG_USER names, and refuses when it is unset.
    public class LocalUser
    {
        public bool authenticated;
        public string id;

        public void Authenticate(Action<bool> callback)
        {
            id = Environment.GetEnvironmentVariable("GPG_USER");
            authenticated = id != null;
            callback(authenticated);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityStandardAssets.Utility
{
    using UnityEngine;

    // Stand-in for the standard assets' FollowTarget: moves its object after the target each LateUpdate.
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;
        void LateUpdate() => transform.position = target.position + offset;
    }
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), not Unity itself:
// only the members the scripts call, run for real under the frame loop that the host drives through Host.
// Cameras are a plain projection: rays always point along +z and only BoxColliders are hit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            Host.loading++;
            GameObject clone = Host.Copy((GameObject)original, null, map);
            Host.loading--;
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in c.GetType().GetFields())
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out object copy)) f.SetValue(c, copy);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.Wake(clone, true);
            return clone;
        }
        public static void Destroy(Object obj, float t = 0f)
        {
            var g = (GameObject)obj;
            // Casts to GameObject, so passing a component throws here, while Unity would destroy
            // just that component.
            g.destroyAt = Math.Min(g.destroyAt, Time.time + t);
        }
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
        public static T FindObjectOfType<T>() where T : Object => Host.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, kept, destroyed;
        internal float destroyAt = float.MaxValue;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            AddComponent<Transform>();
        }
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.inScene);
        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.Wake(this, true);
        }
        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in components.ToList()) found |= Host.Call(c, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.Log("Error: SendMessage " + methodName + " has no receiver on " + name);
        }
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it calls neither OnEnable nor OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate, frame = Host.frame });
        }
        public void CancelInvoke() => Host.timers.RemoveAll(t => t.owner == this && t.method != null);
        /// <summary>
        /// Coroutines here stop only when they finish or their object is destroyed; Unity also
        /// stops them when the object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var t = new Host.Timer { owner = this, routine = routine };
            Host.timers.Add(t);
            Host.Step(t);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public List<Transform> children { get; } = new List<Transform>();

        public Vector3 position
        {
            // World position is just parent offsets added up; parent rotation and scale are
            // ignored, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }
        /// <summary>
        /// Always world up here, while Unity's follows the object's rotation.
        /// </summary>
        public Vector3 up => new Vector3(0, 1, 0);
        /// <summary>
        /// Adds straight to localPosition and ignores rotation, where Unity's default moves along
        /// the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), yaw = Math.Atan2(d.x, d.z);
            localEulerAngles = new Vector3((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
        }
        /// <summary>
        /// worldPositionStays is ignored and the local position is always kept, so with true the
        /// world position can change, unlike Unity.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
    }

    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position + new Vector3(position.x, position.y, 0) };
    }

    public struct Ray { public Vector3 origin; }
    public struct RaycastHit { public Collider collider; }
    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (GameObject g in Host.Live())
            {
                BoxCollider box = g.GetComponent<BoxCollider>();
                Vector3 p = g.transform.position - ray.origin, half = g.transform.localScale * 0.5f;
                if (box != null && box.enabled && Math.Abs(p.x) <= half.x && Math.Abs(p.y) <= half.y && p.z + half.z >= 0 && p.z - half.z < nearest)
                {
                    nearest = p.z - half.z;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum TouchPhase { Began, Moved, Ended }
    public enum KeyCode { F }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public struct Touch { public TouchPhase phase; public Vector2 deltaPosition; }

    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static List<KeyCode> keysDown = new List<KeyCode>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + random.Next(1000001) / 1000000f * (max - min);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints only, held in memory for this run, while Unity saves PlayerPrefs between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HideInInspector : Attribute { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { public Texture mainTexture; }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters { get; } = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// The trigger stays true, while Unity resets it once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastPlayed { get; private set; }
        public void Play() => lastPlayed = clip;
        /// <summary>
        /// Does nothing here, while Unity stops playback.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastPlayed = clip;
    }

    public class Rigidbody : Component
    {
        public Vector3 force { get; private set; }
        /// <summary>
        /// Forces only add up in force and torque is dropped; nothing moves the body, unlike
        /// Unity's physics.
        /// </summary>
        public void AddRelativeForce(Vector3 f) => force += f;
        public void AddTorque(Vector3 t) { }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] sharedMaterials;
        Material[] own;
        public Material[] materials => own ??= sharedMaterials.Select(m => new Material { name = m.name, mainTexture = m.mainTexture }).ToArray();
        public Material material => materials[0];
    }

    /// <summary>The host's side of the engine: scenes, prefabs and the frame loop.</summary>
    public static class Host
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static int loading, frame;
        internal static string pending;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, repeat;
            public int frame;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.inScene && g.activeInHierarchy);
        public static IEnumerable<GameObject> Roots() => objects.Where(g => g.inScene && g.transform.parent == null).ToList();
        public static GameObject Prefab(GameObject g) { g.prefab = true; return g; }

        public static void Reset()
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            timers.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            pending = null;
        }

        public static void Load(string scene)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
            loading++;
            scenes[scene]();
            loading--;
            foreach (GameObject g in Roots()) Wake(g, false);
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!m.enabled || !m.gameObject.activeInHierarchy) continue;
                if (!m.started) { m.started = true; Call(m, "Start"); }
                Call(m, "Update");
            }
            foreach (Timer t in timers.ToList())
            {
                if (!timers.Contains(t) || t.due > Time.time || t.frame >= frame) continue;
                if (t.routine != null) Step(t);
                else
                {
                    if (t.repeat > 0) t.due += t.repeat; else timers.Remove(t);
                    Call(t.owner, t.method);
                }
            }
            foreach (GameObject g in objects.Where(g => g.destroyAt <= Time.time).ToList()) Remove(g);
            Input.touches.Clear();
            Input.keysDown.Clear();
            if (pending != null) { string s = pending; pending = null; Load(s); }
        }

        internal static void Step(Timer t)
        {
            t.frame = frame;
            try
            {
                if (!t.routine.MoveNext()) timers.Remove(t);
                else t.due = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 0);
            }
            catch (Exception e) { timers.Remove(t); Console.WriteLine(e); }
        }

        internal static bool Call(Component c, string method, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
            return true;
        }

        internal static void Wake(GameObject g, bool enable)
        {
            if (loading > 0 || !g.inScene || !g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                else if (!enable) continue;
                if (m.enabled) Call(m, "OnEnable");
            }
            foreach (Transform t in g.transform.children.ToList()) Wake(t.gameObject, enable);
        }

        internal static GameObject Copy(GameObject o, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, active = o.active };
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localEulerAngles = o.transform.localEulerAngles;
            g.transform.localScale = o.transform.localScale;
            foreach (Component c in o.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields()) f.SetValue(n, f.GetValue(c));
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in o.transform.children) Copy(t.gameObject, g.transform, map);
            return g;
        }

        static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            g.destroyed = true;
            objects.Remove(g);
            timers.RemoveAll(t => t.owner.gameObject == g);
            foreach (Transform t in g.transform.children.ToList()) Remove(t.gameObject);
            g.transform.SetParent(null, false);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public float fillAmount = 1; }
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
    }
}

// Stand-in for the Unity engine's object model and player loop: GameObject, Component, Transform,
// MonoBehaviour messages found by reflection, coroutines, Invoke, Instantiate and Destroy. It does
// no rendering and no physics; the host in example/ builds the scene and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDead { get { return destroyed; } }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsDead;
            bool bNull = (object)b == null || b.IsDead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj == null) return;
            if (t > 0f) { Scene.Later(t, () => Destroy(obj)); return; }
            // A GameObject is removed and its OnDestroy runs at once in this stub, whereas Unity
            // delays the destruction until after the current Update loop.
            if (obj is GameObject go) Scene.Remove(go);
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); Scene.StopRoutines(r => r.owner == c); }
            else obj.destroyed = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Transform || pair.Key is GameObject) continue;
                // Only public instance fields are copied into the clone in this stub; Unity also
                // copies private fields marked SerializeField.
                foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            clone.name = original.name + "(Clone)";
            Scene.Awaken(clone);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Instantiate(original);
            // The rotation argument is ignored in this stub, while Unity applies it to the clone.
            clone.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }

        // References into the cloned tree point at the clones; arrays are copied, not shared.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool inScene = true;
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform { owner = this };
            components.Add(ownTransform);
            Scene.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Scene.Awaken(this);
            // No OnDisable message is sent when an object goes inactive in this stub, unlike
            // Unity.
            if (before && !activeInHierarchy) Scene.StopRoutines(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { owner = this };
            components.Add(c);
            if (c is MonoBehaviour b && inScene && activeInHierarchy) Scene.Activate(b);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Scene.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        internal override bool IsDead { get { return destroyed || owner.IsDead; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled is a plain field write here, so no OnEnable or OnDisable runs, unlike
        /// Unity.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    /// <summary>
    /// Positions are kept relative to the parent's position; parent rotation and scale are not
    /// applied to children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 angles;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Read back within [0, 360), as Unity does.
        public Vector3 eulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public void Rotate(Vector3 eulers) { eulerAngles = angles + eulers; }

        static float Wrap(float a)
        {
            a %= 360f;
            return a < 0f ? a + 360f : a;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            var c = new Coroutine { owner = this, routine = routine };
            Scene.routines.Add(c);
            Scene.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { Scene.routines.Remove(routine); }

        public void StopAllCoroutines() { Scene.StopRoutines(r => r.owner == this); }

        public void Invoke(string methodName, float time)
        {
            Scene.Later(time, () => { if (this != null) Scene.Call(this, methodName); });
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// The loaded scene and the player loop: Awake and OnEnable on activation, Start before the
    /// first Update, then Update, coroutines, LateUpdate, end-of-frame coroutines and timers.
    /// </summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static bool playing;
        static int frameCount;

        /// <summary>Destroys every object of the previous scene and resets time and input.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList()) { go.destroyed = true; }
            objects.Clear();
            routines.Clear();
            timers.Clear();
            playing = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Input.mousePosition = Vector3.zero;
            Input.down = Input.up = false;
        }

        /// <summary>Takes a tree out of the scene so it serves as a prefab asset.</summary>
        internal static GameObject Prefab(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        internal static void Load()
        {
            playing = true;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) Awaken(go);
        }

        internal static void Awaken(GameObject root)
        {
            if (!playing || !root.inScene || !root.activeInHierarchy) return;
            foreach (MonoBehaviour b in root.components.OfType<MonoBehaviour>().ToList())
            {
                if (root.IsDead || !root.activeInHierarchy) return;
                Activate(b);
            }
            foreach (Transform child in root.transform) Awaken(child.gameObject);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!playing) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.IsDead) Call(b, "OnEnable");
        }

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDestroy");
            go.transform.SetParent(null);
            StopRoutines(r => r.owner.IsDead);
            foreach (Transform child in go.transform) Remove(child.gameObject);
        }

        internal static void StopRoutines(Predicate<Coroutine> match) { routines.RemoveAll(match); }

        internal static void Later(float delay, Action action)
        {
            timers.Add((Time.time + delay, action));
        }

        static bool Live(MonoBehaviour b)
        {
            return b.awoken && b.enabled && !b.IsDead && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Runs one frame of 1/60 s, scaled by Time.timeScale.</summary>
        internal static void Frame()
        {
            frameCount++;
            // Every frame lasts a fixed 1/60 s times timeScale here, whereas Unity measures the
            // real time between frames.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in Behaviours()) { if (Live(b) && b.started) Call(b, "Update"); }
            Resume(c => !(c.wait is WaitForEndOfFrame) && Time.time >= c.resumeAt);
            foreach (MonoBehaviour b in Behaviours()) { if (Live(b) && b.started) Call(b, "LateUpdate"); }
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var timer in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(timer);
                timer.action();
            }
        }

        // A coroutine resumes at the earliest in the frame after its last yield.
        static void Resume(Predicate<Coroutine> due)
        {
            foreach (Coroutine c in routines.Where(c => c.frame < frameCount && due(c)).ToList())
            {
                if (routines.Contains(c)) Step(c);
            }
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Step(Coroutine c)
        {
            if (c.owner.IsDead || !c.routine.MoveNext()) { routines.Remove(c); return; }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            c.resumeAt = c.wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void Call(Component target, string method, params object[] args)
        {
            System.Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, method)] = info;
            }
            if (info != null) info.Invoke(target, info.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>Sends a message to every live behaviour of an object, as physics callbacks are sent.</summary>
        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (Live(b)) Call(b, method, arg);
            }
        }
    }
}

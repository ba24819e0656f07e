// Stand-in for the Unity engine (UnityEngine, 3.x-era API): the object model, the MonoBehaviour
// lifecycle, coroutines, trigger messages and the engine services that src/ calls. Not Unity: a plain
// runtime that lets the game's scripts run; the host (the start) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The runtime: the objects of the loaded level, one frame at a time, at a fixed game time step.
    /// </summary>
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public int frame;
        }

        public const float FRAME_TIME = 1f / 30f;

        internal static double now;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static List<MonoBehaviour> awakeQueue;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string pendingLevel;

        /// <summary>Set by Application.Quit: the run ends.</summary>
        public static bool quit;

        /// <summary>Every object of the loaded level, in the order they were made.</summary>
        public static GameObject[] Objects { get { return objects.ToArray(); } }

        /// <summary>Prints one line, behind the game time.</summary>
        public static void Print(string line)
        {
            Console.WriteLine(string.Format("{0,6:0.00} {1}", Time.time, line));
        }

        /// <summary>Registers the code that builds a level, as the scene file would.</summary>
        public static void Register(string level, Action builder)
        {
            levels[level] = builder;
        }

        /// <summary>Drops every object and builds the level; each component is woken once all are wired.</summary>
        public static void Load(string level)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            routines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            quit = false;
            Print("load " + level);
            Application.loadedLevelName = level;
            awakeQueue = new List<MonoBehaviour>();
            try {
                // A level name that was never registered throws KeyNotFoundException here, after
                // every object is already gone, whereas Unity logs an error and loads nothing.
                levels[level]();
            } finally {
                List<MonoBehaviour> queue = awakeQueue;
                awakeQueue = null;
                foreach (MonoBehaviour b in queue)
                    Wake(b);
            }
        }

        /// <summary>Runs one frame: Start, trigger messages, Update, coroutines, then the destroys.</summary>
        public static void Frame()
        {
            if (pendingLevel != null) {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
            now += FRAME_TIME;
            Time.time = (float)now;
            Time.frameCount++;

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour)
                            behaviours.Add((MonoBehaviour)c);

            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Runs(b)) {
                    b.started = true;
                    Send(b, "Start");
                }
            Physics();
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Runs(b))
                    Send(b, "Update");
            foreach (Routine r in routines.ToArray()) {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (Time.frameCount >= r.frame && now >= r.due - 1e-6)
                    Step(r);
            }
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
        }

        internal static void Added(MonoBehaviour b)
        {
            if (awakeQueue != null)
                awakeQueue.Add(b);
            else if (b.gameObject.activeInHierarchy)
                Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy)
                return;
            b.awoken = true;
            Send(b, "Awake");
        }

        /// <summary>Calls the named method of the script if it has one, as Unity's messages do.</summary>
        internal static bool Send(MonoBehaviour b, string message, params object[] args)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (m != null && m.GetParameters().Length == args.Length) {
                    try {
                        m.Invoke(b, args);
                    } catch (TargetInvocationException e) {
                        Exception inner = e.InnerException;
                        Print("exception in " + b.name + "." + t.Name + "." + message + ": "
                            + inner.GetType().Name + ": " + inner.Message);
                    }
                    return true;
                }
            }
            return false;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine();
            r.owner = owner;
            r.body = body;
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            bool more = false;
            try {
                more = r.body.MoveNext();
            } catch (Exception e) {
                Print("exception in " + r.owner.name + " coroutine: " + e.GetType().Name + ": " + e.Message);
            }
            if (!more) {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = now + (wait != null ? wait.seconds : 0);
            r.frame = Time.frameCount + 1;
        }

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !destroyQueue.Contains(o))
                destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed)
                return;
            GameObject go = o as GameObject;
            if (go == null) {
                Component c = (Component)o;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            go.transform.parent = null;
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Trigger messages: box colliders that overlap, where one is a trigger and one side has a
        /// Rigidbody, send OnTriggerEnter, then OnTriggerStay each frame, then OnTriggerExit to both sides;
        /// the exits of a step go first.
        /// </summary>
        private static void Physics()
        {
            // Overlap is tested on the world axis-aligned bounds of each box's eight corners, so a
            // rotated box touches wherever its bounding box does, and only BoxCollider is seen,
            // unlike Unity's physics, which tests the real shape of every collider type.
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is BoxCollider)
                            boxes.Add((BoxCollider)c);

            Vector3[] min = new Vector3[boxes.Count];
            Vector3[] max = new Vector3[boxes.Count];
            for (int i = 0; i < boxes.Count; i++)
                Bounds(boxes[i], out min[i], out max[i]);

            HashSet<(Collider, Collider)> found = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> order = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || (a.rigidbody == null && b.rigidbody == null))
                        continue;
                    if (min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y
                        && min[j].y < max[i].y && min[i].z < max[j].z && min[j].z < max[i].z) {
                        found.Add((a, b));
                        order.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
                if (!found.Contains((a, b)) && !a.destroyed && !b.destroyed
                    && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Notify(a, b, "OnTriggerExit");
            foreach ((Collider a, Collider b) in order)
                Notify(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            touching = found;
        }

        private static void Notify(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray())
                if (c is MonoBehaviour && !a.destroyed && !b.destroyed)
                    Send((MonoBehaviour)c, message, b);
            foreach (Component c in b.gameObject.components.ToArray())
                if (c is MonoBehaviour && !a.destroyed && !b.destroyed)
                    Send((MonoBehaviour)c, message, a);
        }

        private static void Bounds(BoxCollider box, out Vector3 min, out Vector3 max)
        {
            Transform t = box.transform;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int corner = 0; corner < 8; corner++) {
                Vector3 p = box.center + Vector3.Scale(box.size, new Vector3(
                    (corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? -0.5f : 0.5f, (corner & 4) == 0 ? -0.5f : 0.5f));
                p = t.TransformPoint(p);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return base.Equals(other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Copies the object's hierarchy and its components' public fields, then wakes the copy.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here: any other Object throws InvalidCastException,
            // unlike Unity, which also clones a single component together with its object.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map) {
                Component from = pair.Key as Component;
                if (from == null || from is Transform)
                    continue;
                // Only public instance fields are copied, so private fields marked for
                // serialization keep their defaults in the clone, unlike Unity, which copies every
                // serialized field.
                foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                    object value = f.GetValue(from);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                        value = mapped;
                    f.SetValue(pair.Value, value);
                }
            }
            foreach (Object o in map.Values)
                if (o is MonoBehaviour)
                    Engine.Added((MonoBehaviour)o);
            return copy;
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components) {
                if (c is Transform)
                    continue;
                Component added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
                CopyHierarchy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            transform = t;
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return (Renderer)GetComponent("Renderer"); } }
        public AudioSource audio { get { return (AudioSource)GetComponent("AudioSource"); } }
        public Collider collider { get { return (Collider)GetComponent("Collider"); } }
        public Rigidbody rigidbody { get { return (Rigidbody)GetComponent("Rigidbody"); } }
        public GUITexture guiTexture { get { return (GUITexture)GetComponent("GUITexture"); } }

        /// <summary>The first component whose type, a base type or an interface has this name.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components) {
                if (c.destroyed)
                    continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type)
                        return c;
                foreach (Type i in c.GetType().GetInterfaces())
                    if (i.Name == type)
                        return c;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T).Name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
                Engine.Added(c as MonoBehaviour);
            return c;
        }

        public void SetActiveRecursively(bool state)
        {
            activeSelf = state;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.SetActiveRecursively(state);
            if (state)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour)
                        Engine.Wake((MonoBehaviour)c);
        }

        /// <summary>Calls the named method on every script of the object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    received |= Engine.Send((MonoBehaviour)c, methodName);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }

        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable, and activating an object sends none either,
        /// unlike Unity, which sends both; here the flag only gates Start and Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then on from frame to frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            // Unlike Unity, whose parent setter keeps the world position, rotation and scale, the
            // local values stay as they are, so a reparented object moves with its new parent's
            // placement.
            set {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set {
                if (parent == null) {
                    localPosition = value;
                } else {
                    Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                    Vector3 s = parent.lossyScale;
                    localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
                }
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        internal Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public int childCount { get { return children.Count; } }

        public int GetChildCount() { return children.Count; }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// The engine never applies velocity or angularVelocity, so setting them moves nothing,
        /// unlike Unity, where the physics step moves the body by them.
        /// </summary>
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    /// <summary>
    /// Empty, and no collision message is ever sent, whereas Unity fills it with contact data and
    /// sends OnCollisionEnter between non-trigger colliders.
    /// </summary>
    public class Collision
    {
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays nothing: each sound played is one printed line.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            // A clip of length zero, as each one from Resources.Load is, reads as not playing from
            // the moment it starts unless it loops, while Unity reports true until the real clip
            // ends.
            get { return playing && clip != null && (loop || Time.time < startTime + clip.length); }
        }

        public void Play()
        {
            if (!enabled || clip == null)
                return;
            playing = true;
            startTime = Time.time;
            Engine.Print("sound " + name + " " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Always the fixed step of one thirtieth of a second, unlike Unity, where it is the time
        /// the last frame actually took.
        /// </summary>
        public static float deltaTime { get { return Engine.FRAME_TIME; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        UpArrow, RightArrow, DownArrow, LeftArrow, Z, X, Escape
    }

    /// <summary>Keys are held and released by the host.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        internal static void EndFrame()
        {
            last.Clear();
            last.UnionWith(held);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 960 by 540 whatever the display, while Unity gives the size of the real window
        /// or screen.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 540; } }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>The level is built again by its registered builder at the start of the next frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.quit = true;
        }
    }

    public static class Resources
    {
        /// <summary>Every path is a blank clip of that name.</summary>
        public static Object Load(string path)
        {
            // Never null and always an AudioClip, unlike Unity, which returns null for a path with
            // no asset and otherwise the asset of its own type.
            return new AudioClip(path, 0);
        }

        /// <summary>
        /// Does nothing, unlike Unity, which frees loaded assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Writes nothing, unlike Unity, which writes the preferences to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
        public static void LogError(object message) { Engine.Print("error " + message); }
    }
}

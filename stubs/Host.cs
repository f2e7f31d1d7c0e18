// Stand-in for the Unity engine (not the engine itself): the host's part. It registers the scenes that
// Application.LoadLevel builds, keeps prefabs outside the scene, clones them, and steps frames: Start,
// Update, rigid bodies, triggers, LateUpdate, then the objects destroyed in the frame go.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool building, inFrame;
        static int pendingLoad = -1;

        /// <summary>The name of the loaded scene.</summary>
        public static string Scene { get; private set; }

        /// <summary>Registers a scene builder; the first registered is scene 0.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Takes an object and its children out of the scene: not found, not updated, not
        /// touched, only cloned.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                objects.Remove(go);
                go.inScene = false;
            }
            return root;
        }

        /// <summary>Loads at the end of the frame, or at once outside one.</summary>
        internal static void Load(int index)
        {
            if (inFrame) pendingLoad = index;
            else LoadNow(index);
        }

        static void LoadNow(int index)
        {
            var (name, build) = scenes[index];
            foreach (GameObject go in objects.ToArray()) Remove(go);
            touching.Clear();
            destroyQueue.Clear();
            Scene = name;
            building = true;
            build();
            building = false;
            foreach (GameObject go in objects.ToArray()) Wake(go);
        }

        /// <summary>Awake, once, for the components of an active scene object and its children.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        /// <summary>Runs frames of 1/60 s for the given time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(1f / 60);
        }

        public static void Frame(float dt)
        {
            inFrame = true;
            Time.deltaTime = dt * Time.timeScale;
            MonoBehaviour[] live = Live<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Call(live, "Update");
            foreach (Rigidbody rb in Live<Rigidbody>().ToArray()) rb.Step(Time.deltaTime);
            Triggers();
            Call(Live<MonoBehaviour>().ToArray(), "LateUpdate");
            inFrame = false;
            foreach (GameObject go in destroyQueue.ToArray()) Remove(go);
            destroyQueue.Clear();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
            }
        }

        // Behaviours that have started and are still enabled, alive and active when their turn comes.
        static void Call(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static IEnumerable<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void Destroy(GameObject go)
        {
            if (inFrame) destroyQueue.Add(go);
            else Remove(go);
        }

        static void Remove(GameObject root)
        {
            root.transform.SetParent(null);
            foreach (GameObject go in Tree(root).ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
        }

        /// <summary>Pairs of overlapping boxes, one of them a trigger and under different roots, get
        /// OnTriggerEnter when they meet and OnTriggerExit when they part.</summary>
        static void Triggers()
        {
            Collider[] cols = Live<Collider>().ToArray();
            var boxes = cols.Select(Box).ToArray();
            var roots = cols.Select(c => Root(c.transform)).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    if (!(cols[i].isTrigger || cols[j].isTrigger) || roots[i] == roots[j]) continue;
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    now.Add((cols[i], cols[j]));
                    if (touching.Contains((cols[i], cols[j]))) continue;
                    Send(cols[i].gameObject, "OnTriggerEnter", cols[j]);
                    Send(cols[j].gameObject, "OnTriggerEnter", cols[i]);
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && cols.Contains(a) && cols.Contains(b))
                {
                    Send(a.gameObject, "OnTriggerExit", b);
                    Send(b.gameObject, "OnTriggerExit", a);
                }
            touching = now;
        }

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        // The world-aligned bounds of the turned box: its centre and half extents.
        static (Vector3 c, Vector3 e) Box(Collider col)
        {
            Transform t = col.transform;
            Vector3 h = Vector3.Scale(col.size, t.lossyScale) / 2;
            Vector3 ex = t.rotation * new Vector3(h.x, 0, 0), ey = t.rotation * new Vector3(0, h.y, 0), ez = t.rotation * new Vector3(0, 0, h.z);
            return (t.position, new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
                Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z)));
        }

        static bool Overlap((Vector3 c, Vector3 e) a, (Vector3 c, Vector3 e) b) =>
            Math.Abs(a.c.x - b.c.x) < a.e.x + b.e.x && Math.Abs(a.c.y - b.c.y) < a.e.y + b.e.y && Math.Abs(a.c.z - b.c.z) < a.e.z + b.e.z;

        static void Send(GameObject go, string message, Collider other)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Send(b, message, other);
        }

        /// <summary>Calls the message on the component, public or not, where its class has it.</summary>
        static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Clones the hierarchy with its components' fields; references into the original's
        /// hierarchy point into the clone's, arrays are copied. The clone wakes at once.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.SetParent(parent);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map);
            return go;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object inClone)) return inClone;
            if (!(value is Array a)) return value;
            var copy = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
            return copy;
        }
    }
}

// Stand-in for the Unity engine (not the engine itself): objects, game objects and components, plain but
// real enough that the game's scripts compute their results. Host plays the engine's loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone(original, position, rotation);
        }

        /// <summary>Destroys the object and its children at the end of the frame, or at once outside one.</summary>
        public static void Destroy(GameObject obj)
        {
            Host.Destroy(obj);
        }

        public static T FindObjectOfType<T>()
        {
            foreach (GameObject go in Host.objects)
            {
                T c = go.GetComponent<T>();
                if (go.activeInHierarchy && c != null) return c;
            }
            return default(T);
        }

        // A destroyed object compares equal to null, as in the engine.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inScene;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            inScene = true;
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activating an object wakes its components that have not been woken yet.</summary>
        public void SetActive(bool value)
        {
            active = value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public bool CompareTag(string t) => tag == t;

        /// <summary>Finds an active object of the loaded scene by name.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}

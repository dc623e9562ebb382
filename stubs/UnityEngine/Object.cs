// Stand-in for Unity (not Unity's code): objects, components and scripts, as the scripts in src/ use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Live copy of a prefab: every component with its field values, then Awake.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            Engine.Awaken(copy);
            return copy;
        }

        // Gone at once, or after t seconds of scaled time.
        public static void Destroy(GameObject obj, float t = 0) => Engine.Destroy(obj, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool started, destroyed;
        public bool activeSelf { get; private set; } = true;

        // A new object is live in the scene; Engine.Prefab makes one that is not.
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            if (live) Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        // No hierarchy here: a scene's object holds its children's components itself.
        public T GetComponentInChildren<T>() => GetComponent<T>();

        // Calls a script method by name, whatever its access, on each script of a live, shown object.
        internal void SendMessage(string method, params object[] args)
        {
            foreach (var script in GetComponents<MonoBehaviour>())
                if (activeSelf && !destroyed)
                    script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }

    public class Transform
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Vector3 localPosition { get => position; set => position = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}

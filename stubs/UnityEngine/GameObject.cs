/*
 * Stand-in for the Unity engine (UnityEngine): GameObject, with its components, active state and
 * messages. A new GameObject joins the current scene.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Engine.Attach(this, transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Engine.Activated(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.Add(this, typeof(T));
        }

        /// <summary>The object's own components and those of its active descendants.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)(object)c);
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf)
                    child.gameObject.Collect(found);
        }

        /// <summary>
        /// Calls the method on each script of this object that has it; a method without parameters
        /// is called without the value. Inactive objects are not reached.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    received |= Engine.Send((MonoBehaviour)c, methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of the scene with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }
}

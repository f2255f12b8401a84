// Stand-in for the engine's GameObject: components, activation, messages and lookups by name or path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, prefabRoot, pendingDestroy;
        bool activeSelfValue = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            this.components.Add(t);
            Engine.Register(this);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool isPrefab => transform.root.gameObject.prefabRoot;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            activeSelfValue = value;
            if (parentActive && !isPrefab && !destroyed)
                Engine.ActivationChanged(this, value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t)
                Collect(child, includeInactive, found);
        }

        /// <summary>
        /// Unlike Unity, this stub checks the object and each parent without testing
        /// activeInHierarchy, so it can return a component on an inactive object. Unity's
        /// GetComponentInParent() skips inactive objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        // Reaches every component of an active object, disabled behaviours included.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy || isPrefab)
                return;
            foreach (Component c in components.ToArray())
                if (!c.destroyed)
                    Engine.Call(c, methodName, value);
        }

        // The audio stand-in delivers each frame's mix to the listener's object through this.
        public void SendAudioFilterRead(float[] data, int channels)
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed)
                    Engine.Call(c, "OnAudioFilterRead", data, channels);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name != parts[0])
                    continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }
}

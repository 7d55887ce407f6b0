// Stand-in for UnityEngine.GameObject: a node of the object tree with its components. Lookups stand
// in for the unwritten scenes and prefabs: GameObject.Find creates what it doesn't find, and
// GetComponent<T> adds a T when none is there and T is a concrete component.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when setting a tag not defined
        /// in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        /// <summary>False for prefabs and other assets: they receive no messages.</summary>
        internal bool IsLive => !m_Destroyed && !m_Transform.root.gameObject.m_IsAsset;
        internal SceneData Scene => m_Transform.root.gameObject.m_Scene;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (IsLive && was != activeInHierarchy)
            {
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // Asking for a second Transform returns the existing one here; Unity logs an error and
            // returns null.
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            // Unity returns null here rather than adding a component.
            return CanAdd(type) ? AddComponent(type) : null;
        }
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            // When nothing is found, this falls back to GetComponent, which may add a new T; Unity
            // returns null.
            return all.Length > 0 ? all[0] : GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.m_Components.OfType<T>());
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Collect(child.gameObject, includeInactive, found);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.m_Components)
                    if (c is T found) return found;
            return default;
        }

        /// <summary>Finds an active object by name, or by a path from a root; creates what is missing.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name != parts[0] || !root.activeSelf) continue;
                if (parts.Length == 1) return root;
                Transform t = root.transform.FindExisting(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
            {
                GameObject any = Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
                if (any != null) return any;
            }
            // Unity returns null when no active object matches, rather than creating one.
            GameObject top = Engine.Roots().FirstOrDefault(g => g.name == parts[0]) ?? new GameObject(parts[0]);
            return parts.Length == 1 ? top : top.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}

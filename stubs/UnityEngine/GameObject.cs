// Stand-in for Unity's UnityEngine.GameObject (the engine is not available here): components, active state,
// tags and layers, Find by name or path, messages, and the Unity 4 component shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfState = true;
        internal bool keep;
        readonly Transform ownTransform;

        /// <summary>
        /// This is a plain field here, so any string is kept; Unity's tag setter throws for a tag
        /// that is not defined in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// There is no range check here; Unity's layer setter logs an error for values outside 0 to
        /// 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.BuildingAsset;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return activeSelfState; } }
        public bool activeInHierarchy
        {
            get { return activeSelfState && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfState == value) return;
            bool was = activeInHierarchy;
            activeSelfState = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        void Attach(Component c)
        {
            c.owner = this;
            c.isAsset = isAsset;
            components.Add(c);
        }

        internal Component AddComponentUnawake(Type type)
        {
            if (type == typeof(Transform)) return ownTransform;
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Object.SerializedDefaults(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponentUnawake(r.m_Type0);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Engine.BeginBuild(isAsset);
            try { return AddComponentUnawake(type); }
            finally { Engine.EndBuild(); }
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal void RemoveComponent(Component c) { components.Remove(c); }

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if ((t.Name == type || t.FullName == type) && !c.destroyed) return c;
            return null;
        }
        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }
        public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, includeInactive, found);
            return found.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform.children) child.gameObject.Collect(type, includeInactive, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!rooted || t.parent == null)) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}

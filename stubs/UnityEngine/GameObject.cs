// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Transform and MonoBehaviour.
// Positions are offsets from the parent's position: there is no rotation here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)Attach(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Behaviours that leave the active hierarchy get OnDisable.
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            // Only OnDisable is sent. Turning an object back on sends nothing here, whereas Unity
            // sends OnEnable to behaviours entering the active hierarchy.
            List<MonoBehaviour> leaving = activeInHierarchy ? Engine.Behaviours(this) : null;
            activeSelf = value;
            if (leaving != null)
            {
                foreach (MonoBehaviour behaviour in leaving)
                    Engine.SendMessage(behaviour, "OnDisable");
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T t)
                    return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Parent scale is ignored too. A child at local x 1 under a parent scaled 2 sits 1
            // unit out here, but 2 units out in Unity.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_parent == null)
                    return localScale;
                Vector3 scale = m_parent.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Attach(Transform parent)
        {
            m_parent?.children.Remove(this);
            m_parent = parent;
            parent?.children.Add(this);
        }
    }

    // Messages (Start, Update, OnDisable) and invokes are sent by Engine, by method name.
    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }
    }
}

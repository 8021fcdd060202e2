// Stand-in for Unity's scene objects (Object, GameObject, Component, MonoBehaviour, Transform):
// not Unity. Only what the game's scripts and the example host call; EngineLoop.cs plays the
// engine's part. An object counts as active by its own flag (activeSelf) alone.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool IsDestroyed { get { return false; } }

        /// <summary>
        /// False for null and for an object that a scene load destroyed.
        /// </summary>
        public static implicit operator bool(Object p_object)
        {
            return (object)p_object != null && !p_object.IsDestroyed;
        }

        /// <summary>
        /// Copies the object and its components (their fields as they are), at the root.
        /// </summary>
        public static GameObject Instantiate(GameObject p_original)
        {
            GameObject clone = new GameObject(p_original.name + "(Clone)");
            clone.tag = p_original.tag;
            clone.layer = p_original.layer;
            clone.m_activeSelf = p_original.m_activeSelf;
            clone.transform.position = p_original.transform.position;
            clone.transform.rotation = p_original.transform.rotation;
            clone.transform.localScale = p_original.transform.localScale;
            foreach (Component component in p_original.m_components)
            {
                if (!(component is Transform))
                {
                    clone.Attach(component.Copy());
                }
            }
            return clone;
        }

        public static void DontDestroyOnLoad(Object p_target)
        {
            GameObject target = p_target as GameObject ?? ((Component)p_target).gameObject;
            target.m_keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (T found in EngineLoop.Active<T>())
            {
                return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_destroyed;
        private readonly Transform m_transform;

        public GameObject(string p_name = "New Game Object")
        {
            name = p_name;
            m_transform = AddComponent<Transform>();
            EngineLoop.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_activeSelf; } }
        public Transform transform { get { return m_transform; } }
        internal override bool IsDestroyed { get { return m_destroyed; } }

        /// <summary>
        /// Outside a scene load, the new script of an active object gets Awake and OnEnable at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component p_component)
        {
            p_component.gameObject = this;
            m_components.Add(p_component);
            if (m_activeSelf && !EngineLoop.IsLoading)
            {
                EngineLoop.Wake(this, false);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Activating wakes the scripts (Awake the first time, then OnEnable); deactivating stops
        /// their coroutines.
        /// </summary>
        public void SetActive(bool p_value)
        {
            if (m_activeSelf == p_value)
            {
                return;
            }
            m_activeSelf = p_value;
            if (!p_value)
            {
                EngineLoop.StopCoroutines(this);
            }
            else if (!EngineLoop.IsLoading)
            {
                EngineLoop.Wake(this, true);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal override bool IsDestroyed { get { return gameObject.m_destroyed; } }

        public bool CompareTag(string p_tag)
        {
            return gameObject.tag == p_tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_awake;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// Runs the routine at once up to its first yield; EngineLoop resumes it each frame.
        /// </summary>
        public void StartCoroutine(IEnumerator p_routine)
        {
            EngineLoop.StartCoroutine(this, p_routine);
        }

        public void StopCoroutine(IEnumerator p_routine)
        {
            EngineLoop.StopCoroutine(p_routine);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.m_awake = false;
            return copy;
        }
    }

    /// <summary>
    /// A child keeps its offset from its parent, so moving the parent moves it. Rotation and scale
    /// are the object's own.
    /// </summary>
    public class Transform : Component
    {
        private Transform m_parent;
        private Vector3 m_localPosition;

        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p_localPoint)
        {
            return position + rotation * Vector3.Scale(localScale, p_localPoint);
        }

        public Vector3 position
        {
            get { return m_parent ? m_parent.position + m_localPosition : m_localPosition; }
            set { m_localPosition = m_parent ? value - m_parent.position : value; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 worldPosition = position;
                m_parent = value;
                position = worldPosition;
            }
        }
    }
}

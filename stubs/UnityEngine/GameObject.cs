// Stand-in for the Unity engine: a GameObject with its transform, components and active flag.
// As in Unity 3, each object has its own active flag; SetActiveRecursively sets the children's too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_KeepOnLoad;
        Transform m_Transform;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.AllGameObjects())
            {
                // A name holding slashes is compared as a whole in this stub, whereas Unity reads
                // such a name as a path down the hierarchy.
                if (go.m_Active && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public GameObject gameObject { get { return this; } }

        public bool active
        {
            get { return m_Active; }
            set
            {
                if (m_Active == value)
                {
                    return;
                }
                m_Active = value;
                if (value)
                {
                    Engine.AwakeComponents(this);
                }
                else
                {
                    Engine.StopCoroutines(this);
                }
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T && !component.m_Destroyed)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component) && !component.m_Destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            // This stub searches objects whether they are active or not, whereas Unity returns a
            // component only from an active game object.
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.m_Children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method on every behaviour of this object, at any access level.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Engine.SendMessageTo(component, methodName, value);
                }
            }
        }
    }
}

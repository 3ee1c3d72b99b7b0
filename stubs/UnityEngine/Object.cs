// Stand-in for the Unity engine: the base of every engine object, with Unity's null and bool
// semantics for destroyed objects, Destroy, Instantiate and DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get
            {
                Component component = this as Component;
                return component != null && component.m_GameObject != null ? component.m_GameObject.name : m_Name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && component.m_GameObject != null)
                {
                    component.m_GameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// The object goes at the end of the frame, or at once outside a frame; until then it still
        /// compares unequal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.m_KeepOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (go != null)
            {
                return Instantiate(go, go.transform.position, go.transform.rotation);
            }
            // A component given here is copied alone, with no game object, whereas Unity copies
            // the component's whole game object and returns the matching component of the copy.
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Engine.CopySerializedFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            Engine.SendMessageTo(copy, "OnEnable", null);
            return copy;
        }

        /// <summary>
        /// Copies the object, its children and their components' serialized fields; references
        /// inside the copied hierarchy point at the copies.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                go = ((Component)original).gameObject;
            }
            GameObject copy = Engine.Clone(go, position, rotation);
            // This stub returns the copy's first component of that type, which is not the copy of
            // the original when the object holds several components of that type; Unity returns
            // the copy of the original component itself.
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        /// <summary>
        /// Every live object of the type, active or not.
        /// </summary>
        public static Object[] FindSceneObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component component in go.m_Components)
                {
                    if (type.IsInstanceOfType(component) && !component.m_Destroyed)
                    {
                        found.Add(component);
                    }
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.name = string.Empty;
            Engine.SendMessageTo(instance, "OnEnable", null);
            return instance;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}

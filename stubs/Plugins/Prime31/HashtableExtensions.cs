// Stand-in for the Prime31 Hashtable extension that turns a graph result into an object.
using System;
using System.Collections;
using System.Reflection;

namespace Prime31
{
    public static class HashtableExtensions
    {
        /// <summary>
        /// A new T whose public fields take the entries of the same name.
        /// </summary>
        public static T toClass<T>(this Hashtable table) where T : new()
        {
            T result = new T();
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (table[field.Name] != null)
                {
                    field.SetValue(result, Convert.ChangeType(table[field.Name], field.FieldType));
                }
            }
            return result;
        }
    }
}

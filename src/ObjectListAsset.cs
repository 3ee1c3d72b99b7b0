using UnityEngine;
using System.Collections.Generic;
using System.Linq;


// Asset manager handles universally unique names.
//   ObjectListAsset handles object name lookup within specialized sets.

// Adding extra level of lookup.
//  Asset -> ObjectListAsset -> Object

public class ObjectListAsset : ScriptableObject {
    
    public Object[] m_Objects;

    private Dictionary<string, Object> m_Dictionary;

    private void OnEnable() {
        if (m_Objects != null) {
            // linq
            m_Dictionary = m_Objects.Where(o => o != null).ToDictionary(o => o.name.ToLower());
        }
        else {
            m_Dictionary = null;
        }
    }

    /// <summary>
    /// Returns null when the name is missing or the object is not a T. Throws when m_Objects was
    /// null at enable.
    /// </summary>
    public T GetObject<T>(string name) where T : Object {
        T result = null;
        string key = name.ToLower();
        if (m_Dictionary.ContainsKey(key)) {
            result = m_Dictionary[key] as T;
        }
        return result;
    }
}

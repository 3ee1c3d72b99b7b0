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
            // Names that match but for case share one key, which the first of them keeps.
            m_Dictionary = m_Objects.Where(o => o != null).GroupBy(o => o.name.ToLower()).ToDictionary(g => g.Key, g => g.First());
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

/*
 * Scene singleton that keeps an inspector-assigned list of AlternateFontAsset and returns the
 * first whose asset name matches a language string, ignoring case.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AlternateFonts : MonoBehaviour {

    private static AlternateFonts m_Instance;

    public List<AlternateFontAsset> m_AlternateFonts = new List<AlternateFontAsset>();

    public static AlternateFonts instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        // Each Awake overwrites m_Instance, and instance stays null until one has run.
        m_Instance = this;
    }

    public AlternateFontAsset Find(string language)
    {
        // Compares the asset's object name with language using OrdinalIgnoreCase, so "EN" finds an
        // asset named "en". The first match in list order wins, and null is returned when none
        // matches.
        var result = m_AlternateFonts.Where((a)=>a.name.Equals(language, System.StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        return result;
    }
}

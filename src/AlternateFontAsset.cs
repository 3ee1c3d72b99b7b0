/*
 * ScriptableObject that holds a font sheet, material, definitions text and scale, exposed through
 * read-only properties; the scale defaults to 1.
 */
using UnityEngine;

public class AlternateFontAsset : ScriptableObject {

    public NuiFontSheetAsset m_FontSheetAsset;
    public Material m_Material;
    public TextAsset m_Definitions;
    public float m_Scale = 1f;

    public NuiFontSheetAsset fontSheetAsset { get { return m_FontSheetAsset; } }
    public Material material { get { return m_Material; } }
    public TextAsset definitions { get { return m_Definitions; } }
    public float scale { get { return m_Scale; } }
}

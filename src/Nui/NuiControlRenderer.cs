using UnityEngine;

/// <summary>
/// Draws the controls made with it, in one material and, for text, one font sheet, through an
/// orthographic view m_OrthographicSize high from the centre.
/// </summary>
public class NuiControlRenderer : MonoBehaviour
{
    public Material m_Material;
    public NuiFontSheetAsset m_FontSheet;
    public float m_OrthographicSize = 384f;

    public Material material { get { return m_Material; } set { m_Material = value; } }

    public NuiFontSheetAsset fontSheet { get { return m_FontSheet; } }

    /// <summary>
    /// Half the view's width and height, the width following the screen's shape.
    /// </summary>
    public Vector2 halfOrthoSize
    {
        get { return new Vector2(m_OrthographicSize * Screen.width / Screen.height, m_OrthographicSize); }
    }
}

using UnityEngine;

/// <summary>
/// The picture of each stunt, as the material that a stunt image renderer draws with.
/// </summary>
public class StuntImageLUT : MonoBehaviour
{
    public Material[] m_Materials;

    public Material GetMaterial(int stunt)
    {
        return m_Materials[stunt];
    }
}

using UnityEngine;

/// <summary>
/// A picture that shows one of its textures, the one textureIndex picks.
/// </summary>
public class NuiMultiPicture : NuiPicture
{
    string[] m_Textures;

    public int textureIndex { get; set; }

    NuiMultiPicture(string name, NuiControlRenderer renderer, Vector2 position, string[] textures, float depth)
        : base(name, renderer, position, null, depth)
    {
        m_Textures = textures;
    }

    public static NuiMultiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string[] textures, float depth)
    {
        return new NuiMultiPicture(name, renderer, position, textures, depth);
    }

    public override string texture { get { return m_Textures[textureIndex]; } }
}

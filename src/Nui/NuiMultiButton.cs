using UnityEngine;

/// <summary>
/// A button with rows of up, down and locked textures; index picks the row it shows.
/// </summary>
public class NuiMultiButton : NuiButton
{
    string[,] m_Textures;

    public int index { get; set; }

    NuiMultiButton(string name, NuiControlRenderer renderer, Vector2 position, string[,] textures, float depth)
        : base(name, renderer, position, null, null, null, depth)
    {
        m_Textures = textures;
    }

    public static NuiMultiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string[,] textures, float depth)
    {
        return new NuiMultiButton(name, renderer, position, textures, depth);
    }

    public override string texture { get { return m_Textures[index, locked ? 2 : 0]; } }
}

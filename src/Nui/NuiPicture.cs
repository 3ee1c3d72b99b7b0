/*
 * Describes one textured quad for the renderer: its texture name, tint, size and a UV window that
 * picks part of the texture. Subclasses override texture to choose among several names.
 */
using UnityEngine;

/// <summary>
/// A textured quad. With no texture name it shows the renderer's material through its UV window.
/// </summary>
public class NuiPicture : NuiControl
{
    string m_Texture;
    /// <summary>
    /// Size one at offset zero covers the whole texture; only the seven-argument Create changes the
    /// window, right after construction.
    /// </summary>
    Vector2 m_UVDimensions = Vector2.one;
    Vector2 m_UVOffset = Vector2.zero;

    public Color colour { get; set; } = Color.white;
    public Vector2 size { get; set; }

    protected NuiPicture(string name, NuiControlRenderer renderer, Vector2 position, string texture, float depth)
        : base(name, renderer, position, depth)
    {
        m_Texture = texture;
    }

    public static NuiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string texture, float depth)
    {
        return new NuiPicture(name, renderer, position, texture, depth);
    }

    public static NuiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string texture, float depth, Vector2 uvDimensions, Vector2 uvOffset)
    {
        NuiPicture picture = new NuiPicture(name, renderer, position, texture, depth);
        picture.m_UVDimensions = uvDimensions;
        picture.m_UVOffset = uvOffset;
        return picture;
    }

    public virtual string texture { get { return m_Texture; } }
}

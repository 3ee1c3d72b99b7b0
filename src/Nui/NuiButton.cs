/*
 * Holds a picture button's texture names, colours and touch margins for the renderer to read. Each
 * touch that NuiControl.TouchEnded lets through goes to the onTouchEnded listeners, with the
 * button as sender. The three Create overloads differ only in which textures they fill: the
 * one-texture form uses the same name for up and down.
 */
using UnityEngine;

/// <summary>
/// A picture button with up, down and locked textures and colours. A locked button shows its
/// locked look and takes no touch.
/// </summary>
public class NuiButton : NuiControl
{
    string m_UpTexture;
    string m_DownTexture;
    string m_LockedTexture;

    public Color upColour { get; set; } = Color.white;
    public Color downColour { get; set; } = Color.white;
    public Color lockedColour { get; set; } = Color.white;
    /// <summary>
    /// Each button gets its own zero offset unless a shared TouchOffset is assigned; changing a
    /// shared instance then changes it for every button that holds it.
    /// </summary>
    public Nui.TouchOffset upTouchOffset { get; set; } = new Nui.TouchOffset(0f);
    public Nui.TouchOffset downTouchOffset { get; set; } = new Nui.TouchOffset(0f);

    public event System.Action<NuiButton, CustomTouch> onTouchEnded;

    protected NuiButton(string name, NuiControlRenderer renderer, Vector2 position, string up, string down, string locked, float depth)
        : base(name, renderer, position, depth)
    {
        m_UpTexture = up;
        m_DownTexture = down;
        m_LockedTexture = locked;
    }

    public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string texture, float depth)
    {
        return new NuiButton(name, renderer, position, texture, texture, null, depth);
    }

    public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string up, string down, float depth)
    {
        return new NuiButton(name, renderer, position, up, down, null, depth);
    }

    public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string up, string down, string locked, float depth)
    {
        return new NuiButton(name, renderer, position, up, down, locked, depth);
    }

    /// <summary>
    /// Falls back to the up texture when the button is locked but has no locked name, as with the
    /// two Create overloads that pass null, so the result is null only if the up name is.
    /// </summary>
    public virtual string texture { get { return locked && m_LockedTexture != null ? m_LockedTexture : m_UpTexture; } }

    protected override void OnTouchEnded(CustomTouch touch)
    {
        // With no listener attached, the touch is dropped.
        if (onTouchEnded != null)
        {
            onTouchEnded(this, touch);
        }
    }
}

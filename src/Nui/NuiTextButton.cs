/*
 * Text that acts as a button. It keeps up, down and locked colours and touch margins for the
 * renderer, and passes each touch that NuiControl.TouchEnded lets through to onTouchEnded, with
 * itself as sender.
 */
using UnityEngine;

/// <summary>
/// Text that works as a button, with up, down and locked colours.
/// </summary>
public class NuiTextButton : NuiText
{
    public Color upColour { get; set; }
    public Color downColour { get; set; }
    public Color lockedColour { get; set; }
    public Nui.TouchOffset upTouchOffset { get; set; } = new Nui.TouchOffset(0f);
    public Nui.TouchOffset downTouchOffset { get; set; } = new Nui.TouchOffset(0f);

    public event System.Action<NuiTextButton, CustomTouch> onTouchEnded;

    /// <summary>
    /// colours needs at least three entries, in up, down, locked order; the text starts out in the
    /// up colour.
    /// </summary>
    NuiTextButton(string name, NuiControlRenderer renderer, Vector2 position, string text, float scale, Color[] colours, float depth)
        : base(name, renderer, position, text, new Vector2(scale, scale), colours[0], depth)
    {
        upColour = colours[0];
        downColour = colours[1];
        lockedColour = colours[2];
    }

    /// <summary>
    /// The colours are up, down and locked.
    /// </summary>
    public static NuiTextButton Create(string name, NuiControlRenderer renderer, Vector2 position, string text, float scale, Color[] colours, float depth)
    {
        return new NuiTextButton(name, renderer, position, text, scale, colours, depth);
    }

    protected override void OnTouchEnded(CustomTouch touch)
    {
        // With no listener attached, the touch is dropped.
        if (onTouchEnded != null)
        {
            onTouchEnded(this, touch);
        }
    }
}

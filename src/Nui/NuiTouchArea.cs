/*
 * Holds a size and no texture or text, and passes each touch that NuiControl.TouchEnded allows to
 * the onTouchEnded listeners, with itself as sender.
 */
using UnityEngine;

/// <summary>
/// An invisible area that takes touches.
/// </summary>
public class NuiTouchArea : NuiControl
{
    public Vector2 size { get; set; }

    public event System.Action<NuiTouchArea, CustomTouch> onTouchEnded;

    /// <summary>
    /// Depth is always zero for a touch area.
    /// </summary>
    NuiTouchArea(string name, NuiControlRenderer renderer, Vector2 position, Vector2 size) : base(name, renderer, position, 0f)
    {
        this.size = size;
    }

    public static NuiTouchArea Create(string name, NuiControlRenderer renderer, Vector2 position, Vector2 size)
    {
        return new NuiTouchArea(name, renderer, position, size);
    }

    protected override void OnTouchEnded(CustomTouch touch)
    {
        if (onTouchEnded != null)
        {
            onTouchEnded(this, touch);
        }
    }
}

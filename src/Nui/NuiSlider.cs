using UnityEngine;

/// <summary>
/// A slider control.
/// </summary>
public class NuiSlider : NuiControl
{
    NuiSlider() : base(null, null, Vector2.zero, 0f)
    {
    }
}

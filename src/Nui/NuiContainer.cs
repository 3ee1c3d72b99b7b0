using UnityEngine;

/// <summary>
/// Groups controls so they move, hide and disable together.
/// </summary>
public class NuiContainer : NuiControl
{
    NuiContainer(string name, Vector2 position) : base(name, null, position, 0f)
    {
    }

    public static NuiContainer Create(string name, Vector2 position)
    {
        return new NuiContainer(name, position);
    }
}

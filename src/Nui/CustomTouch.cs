using UnityEngine;

/// <summary>
/// A finished touch as the input hands it to a control, in screen units from the centre.
/// </summary>
public class CustomTouch
{
    public Vector2 position { get; set; }

    public CustomTouch(Vector2 position)
    {
        this.position = position;
    }
}

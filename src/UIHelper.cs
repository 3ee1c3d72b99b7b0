using UnityEngine;

/// <summary>
/// Helpers for the UI's pictures.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// An image of width by height pixels sits at the top left of a texture whose sides are the
    /// next powers of two. Gives the part of the texture it covers and where that part starts, in
    /// UV units (origin bottom left).
    /// </summary>
    public static void CalcUVShift(float width, float height, out Vector2 uvDimensions, out Vector2 uvOffset)
    {
        uvDimensions = new Vector2(width / NextPowerOfTwo(width), height / NextPowerOfTwo(height));
        uvOffset = new Vector2(0f, 1f - uvDimensions.y);
    }

    static float NextPowerOfTwo(float value)
    {
        float power = 1f;
        while (power < value)
        {
            power *= 2f;
        }
        return power;
    }
}

using UnityEngine;

/// <summary>
/// Builds the menu scene in code, as the game's scene holds it.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
    }
}

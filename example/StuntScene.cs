using UnityEngine;

/// <summary>
/// Builds the stunt scene in code, as the game's scenes hold it.
/// </summary>
public static class StuntScene
{
    public static void Build()
    {
    }
}

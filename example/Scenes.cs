using UnityEngine;

/// <summary>
/// The game's scenes as the host registers them for Application.LoadLevel: the menu scene, and
/// the stunt scene under each stunt's scene name.
/// </summary>
public static class Scenes
{
    public const string menu = "MainMenu";

    public static void Register()
    {
        Engine.RegisterLevel(menu, MenuScene.Build);
        for (int stunt = 0; stunt < StuntDataManager.GetTotalNumberOfStunts(); stunt++)
        {
            Engine.RegisterLevel(StuntDataManager.GetScene(stunt), StuntScene.Build);
        }
    }
}

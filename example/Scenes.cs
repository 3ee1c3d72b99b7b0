using UnityEngine;

/// <summary>
/// The game's scenes as the host registers them for Application.LoadLevel: the menu scene, and
/// the stunt scene under each stunt's scene name. Both start from the objects that live through
/// every scene, made once.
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

    /// <summary>
    /// The game object and its services, kept through level loads; made by the first scene, which
    /// also holds the splash movie that the game plays as it starts.
    /// </summary>
    public static void BuildLasting()
    {
        if (Game.comp != null)
        {
            return;
        }
        GameObject game = new GameObject("Game");
        game.AddComponent<DontDestroyOnLoad>();
        game.AddComponent<BroadcastManager>();
        game.AddComponent<JobManager>();
        game.AddComponent<Integrity>();
        game.AddComponent<Game>().m_ScreenOverlay = game.AddComponent<ScreenOverlay>();
        game.AddComponent<AlternateFonts>();
        game.AddComponent<UIAudio>();
        game.AddComponent<Store>();
        game.AddComponent<AdMob>();
        game.AddComponent<ModalAd>();
        game.AddComponent<FacebookWrapper>();
        Child(game, "Facebook Events").AddComponent<Prime31.FacebookEventListener>();
        game.AddComponent<TwitterWrapper>();
        game.AddComponent<InitOpenFeint>();
        game.AddComponent<CoreLocation>();
        game.AddComponent<LocalNotifications>();
        game.AddComponent<RateThisApp>();
        game.AddComponent<MoreFromTheEVLEDEX>();
        game.AddComponent<StigRewards>();

        NuiControlRenderer blend = Renderer(game, "Blend");
        NuiControlRenderer text = Renderer(game, "Text");
        WidgetBar widgetBar = Child(game, "Widget Bar").AddComponent<WidgetBar>();
        widgetBar.m_BlendRenderer = blend;
        widgetBar.m_XpPopupBox = Popup<XpPopupBox>(game, "Xp", blend);
        widgetBar.m_XpPopupBox.m_TextRenderer = text;
        widgetBar.m_ViewerRewardsPopupBox = Popup<ViewerRewardsPopupBox>(game, "Viewer Rewards", blend);
        widgetBar.m_ViewerRewardsPopupBox.m_TextRenderer = text;
        Store store = game.GetComponent<Store>();
        store.m_PermitsPopupBox = Popup<PermitsPopupBox>(game, "Permits", blend);
        store.m_PermitsPopupBox.m_TextRenderer = text;

        SplashMovie splash = new GameObject("Splash Movie").AddComponent<SplashMovie>();
        splash.m_MovieList.Add(new SplashMovie.Movie { m_Platform = RuntimePlatform.Android, m_ScreenWidth = 800, m_ScreenHeight = 480, m_Name = "Splash_800x480.mp4" });
        splash.m_MovieList.Add(new SplashMovie.Movie { m_Platform = RuntimePlatform.Android, m_ScreenWidth = 1280, m_ScreenHeight = 800, m_Name = "Splash_1280x800.mp4" });
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    public static T Popup<T>(GameObject parent, string name, NuiControlRenderer blendRenderer) where T : PopupBox
    {
        T popup = Child(parent, name + " Popup").AddComponent<T>();
        popup.m_BlendRenderer = blendRenderer;
        return popup;
    }

    /// <summary>
    /// A control renderer with the menus' font sheet.
    /// </summary>
    public static NuiControlRenderer Renderer(GameObject parent, string name)
    {
        NuiControlRenderer renderer = Child(parent, name + " Renderer").AddComponent<NuiControlRenderer>();
        renderer.m_Material = new Material();
        renderer.m_FontSheet = ScriptableObject.CreateInstance<NuiFontSheetAsset>();
        renderer.m_FontSheet.m_Definitions = Resources.Load("font", typeof(TextAsset)) as TextAsset;
        return renderer;
    }
}

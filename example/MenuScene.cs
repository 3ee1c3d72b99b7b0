/*
 * Builds the menu level, which Scenes.Register hooks to the menu scene name, as a tree of game
 * objects under one "Menu" root. The four shared control renderers are made first and kept in
 * static fields, because both Build and AddInfoBar hand them to the pages, popups and bars. Next
 * come MainMenu, the Settings child and nine page children, and only then is each page wired:
 * renderers, links to the pages it leads to, popups and extra components. A single StuntImageLUT
 * is made on the stunts page and shared with QuickPlay, so both look up stunt images in the same
 * material array.
 */
using UnityEngine;

/// <summary>
/// Builds the menu scene in code, as the game's scene holds it: MainMenu and Settings, the pages
/// with the components beside them, the popups, and the control renderers they draw with. The
/// store page is not among the game's files, so its link stays empty.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Assigned again on each Build, so after a reload they point at the renderers under the newest
    /// Menu object, which are the ones AddInfoBar then uses.
    /// </summary>
    static NuiControlRenderer s_Blend, s_Solid, s_Gothic, s_Stencil;

    public static void Build()
    {
        // Returns at once when Game.comp is already set, so the lasting "Game" object is only made
        // by the first scene loaded.
        Scenes.BuildLasting();

        GameObject menu = new GameObject("Menu");
        s_Blend = Scenes.Renderer(menu, "Blend");
        s_Solid = Scenes.Renderer(menu, "Solid");
        s_Gothic = Scenes.Renderer(menu, "Gothic Font");
        s_Stencil = Scenes.Renderer(menu, "Stencil Font");

        MainMenu mainMenu = menu.AddComponent<MainMenu>();
        GameObject settings = Scenes.Child(menu, "Settings");
        settings.AddComponent<Settings>();
        SettingsMenu settingsMenu = settings.AddComponent<SettingsMenu>();

        // Each page is a child of the menu root named as given; the variables here are the only
        // handles used for the cross-links below.
        NewTopMenuPage top = Page<NewTopMenuPage>(menu, "Top Menu Page");
        NewStuntsMenuPage stunts = Page<NewStuntsMenuPage>(menu, "Stunts Menu Page");
        MoreMenuPage more = Page<MoreMenuPage>(menu, "More Menu Page");
        NewSettingsMenuPage steering = Page<NewSettingsMenuPage>(menu, "Settings Menu Page");
        DebugMenuPage debug = Page<DebugMenuPage>(menu, "Debug Menu Page");
        CollectionMenuPage collection = Page<CollectionMenuPage>(menu, "Collection Menu Page");
        FriendChallengesMenuPage friends = Page<FriendChallengesMenuPage>(menu, "Friend Challenges Menu Page");
        StageSelectMenuPage stageSelect = Page<StageSelectMenuPage>(menu, "Stage Select Menu Page");
        GoalsMenuPage goals = Page<GoalsMenuPage>(menu, "Goals Menu Page");

        // MainMenu starts on the top page, and the settings page is reached through SettingsMenu
        // rather than from another page's links.
        mainMenu.m_FirstPage = top;
        mainMenu.m_StageSelectPage = stageSelect;
        settingsMenu.m_SettingsPage = steering;

        StuntImageLUT lut = stunts.gameObject.AddComponent<StuntImageLUT>();
        // One material for each stunt, so index n is stunt n; each is named after that stunt's
        // scene plus " Image".
        lut.m_Materials = new Material[StuntDataManager.GetTotalNumberOfStunts()];
        for (int stunt = 0; stunt < lut.m_Materials.Length; stunt++)
        {
            lut.m_Materials[stunt] = new Material();
            lut.m_Materials[stunt].name = StuntDataManager.GetScene(stunt) + " Image";
        }

        top.m_BlendRenderer = s_Blend;
        top.m_SolidRenderer = s_Solid;
        top.m_GothicFontRenderer = s_Gothic;
        top.m_StencilFontRenderer = s_Stencil;
        // Pages lead on in a chain, top to stunts here and stunts to stage select below, with more
        // and debug as side branches.
        top.m_NextPage = stunts;
        top.m_MoreMenuPage = more;
        top.m_DebugMenuPage = debug;
        // Popups hang off the menu root, not the page, as "Name Popup" children; Popup sets the
        // blend renderer, and the text renderer is set separately after each one.
        top.m_WelcomeBackPopupBox = Scenes.Popup<WelcomeBackPopupBox>(menu, "Welcome Back", s_Blend);
        top.m_TipOfTheDayPopupBox = Scenes.Popup<TipOfTheDayPopupBox>(menu, "Tip Of The Day", s_Blend);
        top.m_ComingSoonPopupBox = Scenes.Popup<ComingSoonPopupBox>(menu, "Coming Soon", s_Blend);
        top.m_NagPopupBox = Scenes.Popup<NagPopupBox>(menu, "Nag", s_Blend);
        top.m_StigRewardsPopup = Scenes.Popup<StigRewardsPopup>(menu, "Rewards", s_Blend);
        top.m_WelcomeBackPopupBox.m_TextRenderer = s_Gothic;
        top.m_TipOfTheDayPopupBox.m_TextRenderer = s_Gothic;
        top.m_ComingSoonPopupBox.m_TextRenderer = s_Gothic;
        top.m_NagPopupBox.m_TextRenderer = s_Gothic;
        top.m_StigRewardsPopup.m_TextRenderer = s_Gothic;
        // QuickPlay sits on the top page's object and reads stunt images through the same LUT as
        // the stunts page, with a renderer of its own for the image.
        QuickPlay quickPlay = top.gameObject.AddComponent<QuickPlay>();
        quickPlay.m_BlendRenderer = s_Blend;
        quickPlay.m_StencilFontRenderer = s_Stencil;
        quickPlay.m_GothicFontRenderer = s_Gothic;
        quickPlay.m_StuntImageRenderer = Scenes.Renderer(menu, "Quick Play Image");
        quickPlay.m_StuntImageLUT = lut;
        AddInfoBar(top);

        stunts.m_BlendRenderer = s_Blend;
        stunts.m_SolidRenderer = s_Solid;
        stunts.m_GothicFontRenderer = s_Gothic;
        stunts.m_StencilFontRenderer = s_Stencil;
        stunts.m_NextPage = stageSelect;
        stunts.m_BuyStuntPopupBox = Scenes.Popup<BuyStuntPopupBox>(menu, "Buy Stunt", s_Blend);
        stunts.m_BuyStuntPopupBox.m_TextRenderer = s_Stencil;
        stunts.m_DownloadStuntPopupBox = Scenes.Popup<DownloadStuntPopupBox>(menu, "Download Stunt", s_Blend);
        // Four image renderers, one per stunt panel; Renderer appends " Renderer", so panel 2
        // becomes "Stunt Image 2 Renderer".
        stunts.m_StuntImageRenderers = new NuiControlRenderer[4];
        for (int panel = 0; panel < 4; panel++)
        {
            stunts.m_StuntImageRenderers[panel] = Scenes.Renderer(menu, "Stunt Image " + panel);
        }
        stunts.m_StuntImageLUT = lut;
        StuntGroupsBar groupsBar = stunts.gameObject.AddComponent<StuntGroupsBar>();
        groupsBar.m_BlendRenderer = s_Blend;
        groupsBar.m_TextRenderer = s_Stencil;

        more.m_BlendRenderer = s_Blend;
        more.m_SolidRenderer = s_Solid;
        more.m_GothicFontRenderer = s_Gothic;
        more.m_StencilFontRenderer = s_Stencil;
        more.m_GoalsMenuPage = goals;
        more.m_CollectionMenuPage = collection;
        more.m_FriendChallengesMenuPage = friends;
        AddInfoBar(more);

        stageSelect.m_BlendRenderer = s_Blend;
        stageSelect.m_StencilFontRenderer = s_Stencil;
        stageSelect.m_CarClassPopupBox = Scenes.Popup<CarClassPopupBox>(menu, "Car Class", s_Blend);
        stageSelect.m_CarClassPopupBox.m_TextRenderer = s_Stencil;
        goals.m_BlendRenderer = s_Blend;
        goals.m_StencilFontRenderer = s_Stencil;

        steering.m_GothicFontRenderer = s_Gothic;
        // The steering page takes blend through m_Renderer; the debug page has only a font
        // renderer.
        steering.m_Renderer = s_Blend;
        debug.m_FontRenderer = s_Gothic;
        friends.m_GothicFontRenderer = s_Gothic;
        friends.m_StencilFontRenderer = s_Stencil;

        collection.m_BlendRenderer = s_Blend;
        collection.m_GothicFontRenderer = s_Gothic;
        collection.m_StencilFontRenderer = s_Stencil;
        collection.m_ChassisCompactRenderer = Scenes.Renderer(menu, "Chassis Compact");
        collection.m_ChassisSportsRenderer = Scenes.Renderer(menu, "Chassis Sports");
        collection.m_ChassisUtilityRenderer = Scenes.Renderer(menu, "Chassis Utility");
        collection.gameObject.AddComponent<CollectionImageMap>();
        ShareCollection share = collection.gameObject.AddComponent<ShareCollection>();
        share.m_BackgroundRenderer = Scenes.Renderer(menu, "Share Background");
        share.m_BlendRenderer = s_Blend;
        share.m_ChassisRenderer = Scenes.Renderer(menu, "Share Chassis");
        // Stars are drawn with the same blend renderer as the rest of the share card.
        share.m_StarsRenderer = s_Blend;
        share.m_StencilFontRenderer = s_Stencil;
        // The camera hangs under the collection page and renders into a 1024 by 512 texture with a
        // 24-bit depth buffer; the PNGCamera sits on that same object.
        GameObject camera = Scenes.Child(collection.gameObject, "PNG Camera");
        camera.AddComponent<Camera>().targetTexture = new RenderTexture(1024, 512, 24);
        share.m_PNGCamera = camera.AddComponent<PNGCamera>();
    }

    /// <summary>
    /// Creates the named child under the menu root and adds T to it, so the returned page's
    /// gameObject is that child.
    /// </summary>
    static T Page<T>(GameObject menu, string name) where T : NewMenuPage
    {
        return Scenes.Child(menu, name).AddComponent<T>();
    }

    /// <summary>
    /// Reads the static blend and stencil renderers, so it must run after Build has set them; the
    /// top and more pages are the two that get a bar.
    /// </summary>
    static void AddInfoBar(NewMenuPage page)
    {
        InfoBar infoBar = page.gameObject.AddComponent<InfoBar>();
        infoBar.m_BlendRenderer = s_Blend;
        infoBar.m_FontRenderer = s_Stencil;
    }
}

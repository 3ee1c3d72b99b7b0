/*
 * Drives the main menu scene through simulated taps and timed frames, checking what each page
 * shows and where its buttons lead. Menu loads the scene. Top dismisses the first-run popups,
 * applies any given progress and returns the top page's root, and most tests start from there. Tap
 * sends a touch to a control and runs a short time so the page change takes effect. Progress is
 * written through PlayerProgress, RewardHandler and Store, then read back from pages by control
 * names. Dispose restores the static Android flags and the language that tests change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    static MainMenu Menu()
    {
        // Returns the MainMenu that the loaded scene sets as MainMenu.comp.
        Scenes.Register();
        Application.LoadLevel(Scenes.menu);
        return MainMenu.comp;
    }

    /// <summary>
    /// The menu with its first page shown and its popups already seen; the progress is made before
    /// the page shows.
    /// </summary>
    static NuiRoot Top(Action progress = null)
    {
        // Marking the welcome popup as shown and the rewards promotion as done keeps both from
        // opening over the page.
        Menu().WelcomePopupBoxHasBeenShown();
        StigRewards.instance.Promoted();
        if (progress != null)
        {
            progress();
        }
        // The short run lets the top page appear with the progress already applied.
        Engine.Run(0.1f);
        return Page<NewTopMenuPage>().root;
    }

    static T Page<T>() where T : Component
    {
        // Takes the first object of that type found in the scene; the index throws if there is
        // none.
        return (T)UnityEngine.Object.FindSceneObjectsOfType(typeof(T))[0];
    }

    static string Text(NuiControl root, string name)
    {
        return Find<NuiText>(root, name).text;
    }

    static bool Shown(NuiControl control)
    {
        // A control counts as shown only if neither it nor any ancestor is hidden. The recursion
        // returns true at the null parent above the root, so a null control also counts as shown.
        return control == null || (!control.hidden && Shown(control.parent));
    }

    static void Tap(NuiControl control)
    {
        // The touch is sent as a release at the control's own position. The 0.1 second run lets
        // any page change or popup started by the tap take effect before the caller looks.
        control.TouchEnded(new CustomTouch(control.position));
        Engine.Run(0.1f);
    }

    static void Tap(NuiControl root, string name)
    {
        Tap(Find(root, name));
    }

    static void Back()
    {
        // Each page's back button sits in the shared Widget Bar root.
        Tap(Root("Widget Bar"), "back");
    }

    static void BeatGoals(int first, int last)
    {
        // Indexed by goal number, so entry 0 is unused by callers, which start at 1. Goal 1 is
        // timed, and 59 is under its one-minute limit. Goal 3 needs 1000 points, which 1001
        // passes.
        float[] scores = { 0f, 59f, 41f, 1001f, 49f, 61f, 2501f, 81f };
        for (int goal = first; goal <= last; goal++)
        {
            RewardHandler.GoalCompleted(goal, scores[goal]);
        }
    }

    /// <summary>
    /// Gold on the first group's challenges up to the one given; gold on pro opens the next group.
    /// </summary>
    static void WinGold(uint lastChallenge)
    {
        // Stunts 0 to 3 form the first group. Timed stunts get 1 second and the others a million,
        // so every challenge lands past its gold mark whatever the measure.
        for (uint stunt = 0; stunt < 4; stunt++)
        {
            for (uint challenge = 0; challenge <= lastChallenge; challenge++)
            {
                bool time = StuntDataManager.GetStuntMeasure((int)stunt) == Stunt.Measure.time;
                RewardHandler.ChallengeCompleted(stunt, challenge, time ? 1f : 1e6f);
            }
        }
    }

    public override void Dispose()
    {
        // These statics outlive the test, so they are reset before the next one.
        AndroidUtils.isGameCircleReady = false;
        AndroidUtils.isAmazonBuild = true;
        Game.systemLanguage = "English";
        base.Dispose();
    }

    [Fact]
    public void MainMenuShowsBadgesAndShortcutsAndGoesToItsPages()
    {
        AndroidUtils.isGameCircleReady = true;
        NuiRoot top = Top();
        NuiButton stunts = Find<NuiButton>(top, "stunts button"), more = Find<NuiButton>(top, "challenges button");
        Assert.True(stunts.locked);
        // With no progress, the stunts button is locked, neither badge shows, and the permits
        // counter shows the starting three.
        Assert.False(Shown(Find(stunts, "pic")) || Shown(Find(more, "pic")));
        Assert.Equal("3", Text(Find(Root("Top Menu Page info bar"), "Icon_RacePermit_Normal.png"), "text"));

        // Goals 1 to 3 and gold on stages 0 to 3 of the first group give the badges something to
        // count. The badges are read after visiting More and coming back, which refreshes the top
        // page.
        BeatGoals(1, 3);
        WinGold(3);
        Tap(more);
        Assert.True(Shown(Page<MoreMenuPage>().root) && !Shown(top));
        Back();
        Assert.True(Shown(top));
        Assert.Equal("4", Text(Find(stunts, "pic"), "text"));
        Assert.Equal("3", Text(Find(more, "pic"), "text"));
        // With the services buttons hidden, the achievements button sits at the origin and
        // settings 115 to its right.
        Assert.Equal(Vector2.zero, Find(top, "openfeint button").localPosition);
        Assert.Equal(new Vector2(115f, 0f), Find(top, "settings button").localPosition);
        Assert.False(Shown(Find(top, "evledex button")) || Shown(Find(top, "gamecenter button")) || Shown(Find(top, "stig store button")));

        PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_200KPH);
        // Clearing the log first means only calls made by the two taps below are checked.
        PluginCalls.lines.Clear();
        Tap(top, "openfeint button");
        AndroidUtils.isAmazonBuild = false;
        Tap(top, "openfeint button");
        Assert.Contains("GameCircleWrapper.updateAchievementProgress 200Club_ID 100", PluginCalls.lines);
        // The expected order shows the first tap opened the GameCircle overlay. The second tap,
        // with isAmazonBuild cleared, launched the dashboard. The won achievement's progress was
        // pushed to GameCircle along the way.
        Assert.Equal(new string[] { "GameCircle.showAchievementsOverlay", "OF.LaunchDashboard Main" }, PluginCalls.lines.FindAll(l => l.StartsWith("GameCircle.") || l.StartsWith("OF.Launch")));

        NuiButton store = Find<NuiButton>(top, "stig store button");
        Assert.Equal(Color.white, store.upColour);
        // Buying changes the store button's colour by the next frame. 200 starting coins less 150
        // leaves the 50 shown in the info bar.
        Store.comp.BuyStuntForCoins(4, 150);
        Engine.Frame();
        Assert.InRange(store.upColour.r, 0.5f, 0.74f);
        Assert.Equal("50", Text(Find(Root("Top Menu Page info bar"), "Icon_GoldNutMedium_Normal.png"), "text"));

        Tap(stunts);
        Assert.True(Shown(Page<NewStuntsMenuPage>().root) && Shown(Root("Stunts Menu Page groups")));
        Back();
        Tap(top, "settings button");
        Assert.True(Shown(Page<NewSettingsMenuPage>().root));
        Back();
        Tap(top, "debug");
        Assert.True(Shown(Page<DebugMenuPage>().root));
        Back();

        // Config lines are tab-separated keys and values. The sale marker is read again when the
        // top page reappears after the visit to More.
        Dravevia.ConfigHandler.Init(new TextAsset("StigStoreEnabledOnAndroid\t1\nShowStigStoreSaleIcon\t1"));
        Tap(more);
        Back();
        Assert.True(Shown(Find(top, "sale")));
    }

    [Fact]
    public void MainMenuOpensOnePopupPerShowingAfterItsDelayWhenNoOtherIsOpen()
    {
        // The flag is private and static, so reflection clears it to make the welcome popup due
        // again in this run.
        typeof(MainMenu).GetField("s_WelcomePopupBoxShown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        MainMenu menu = Menu();
        // At 0.6 seconds no popup has opened yet. By 1.2 seconds the welcome popup is up and the
        // top page's buttons are disabled beneath it.
        Engine.Run(0.6f);
        NuiRoot top = Page<NewTopMenuPage>().root;
        Assert.False(PopupBox.isActivePopupBox);
        Engine.Run(0.6f);
        Assert.True(Shown(Root("Welcome Back Popup")));
        Assert.True(Find(top, "stunts button").disabled);
        Tap(Root("Welcome Back Popup"), "back");
        // Closing the welcome popup leads straight to the tip of the day. Once that closes and
        // three seconds pass, nothing else opens and the buttons are enabled again.
        Assert.True(Shown(Root("Tip Of The Day Popup")));
        Tap(Root("Tip Of The Day Popup"), "back");
        Engine.Run(3f);
        Assert.False(PopupBox.isActivePopupBox);
        Assert.False(Find(top, "stunts button").disabled);

        // Leaving for settings and coming back counts as a new showing, and within 1.1 seconds the
        // rewards popup opens.
        Tap(top, "settings button");
        Back();
        Engine.Run(1.1f);
        Assert.True(Shown(Root("Rewards Popup")));
        // GO THERE NOW records the rewards address in Application.openedURLs and closes the popup.
        Tap(Root("Rewards Popup"), "GO THERE NOW");
        Assert.Equal("http://www.example.com/stuntgame/rewards", Application.openedURLs[0]);
        Assert.False(PopupBox.isActivePopupBox);

        // With the nag flag set, the next showing brings the nag popup. It waits while the
        // coming-soon popup is open, and appears within a second of that one closing.
        menu.m_ShowNagPopupBox = true;
        Tap(top, "settings button");
        Back();
        Page<ComingSoonPopupBox>().Open();
        Engine.Run(2.5f);
        Assert.False(Shown(Root("Nag Popup")));
        Page<ComingSoonPopupBox>().Close();
        Engine.Run(1f);
        Assert.True(Shown(Root("Nag Popup")));
        Tap(Root("Nag Popup"), "back");
        Assert.False(PopupBox.isActivePopupBox);
    }

    [Fact]
    public void RewardsPopupShowsOnceARunUntilThePlayerSaysNeverAgain()
    {
        Menu().WelcomePopupBoxHasBeenShown();
        StigRewardsPopup popup = Page<StigRewardsPopup>();
        // CanShowPopupBox needs a popup to ask about. It refuses once the popup has opened in this
        // run.
        Assert.True(StigRewards.instance.CanShowPopupBox(popup));
        Assert.False(StigRewards.instance.CanShowPopupBox(null));
        Engine.Run(1.2f);
        Assert.False(StigRewards.instance.CanShowPopupBox(popup));
        Tap(Root("Rewards Popup"), "NOT NOW");
        Assert.False(PopupBox.isActivePopupBox);
        Assert.Empty(Application.openedURLs);

        // Resetting on the same folder keeps the saved data, so the once-a-run limit starts over
        // while a saved opt-out would remain.
        Engine.Reset(m_Folder);
        Menu();
        Engine.Frame();
        Page<StigRewardsPopup>().Open();
        // DON'T SHOW AGAIN is saved, so after the next reset the popup is refused from the start.
        Tap(Root("Rewards Popup"), "DON'T SHOW AGAIN");
        Assert.False(PopupBox.isActivePopupBox);
        Engine.Reset(m_Folder);
        Menu();
        Assert.False(StigRewards.instance.CanShowPopupBox(Page<StigRewardsPopup>()));
    }

    static void AssertQuickPlayShows(string label, int stunt)
    {
        Assert.Equal(label, Text(Find(Page<NewTopMenuPage>().root, "stunt pic"), "text"));
        // Assert.Same requires the very material object that the lookup table gives for the stunt,
        // not an equal copy.
        Assert.Same(Page<StuntImageLUT>().GetMaterial(stunt), Page<QuickPlay>().m_StuntImageRenderer.material);
    }

    [Fact]
    public void QuickPlayShowsAndStartsTheGoalOrTheBestStuntAndStage()
    {
        Top();
        // A new player's quick play offers goal 1, shown with stunt 0's picture.
        AssertQuickPlayShows(Goals.GetGoalTitleString(1), 0);
        // With goals 1 to 7 beaten, quick play falls back to a stunt. It plays Tok Tok directly,
        // with stunt, challenge, car and group all 0.
        BeatGoals(1, 7);
        Engine.Frame();
        AssertQuickPlayShows("Tok Tok", 0);
        Tap(Page<NewTopMenuPage>().root, "play button");
        Assert.Equal("Stunt_TokTok", Engine.loadedLevelName);
        Assert.Equal(new uint[] { 0, 0, 0, 0 }, new uint[] { Game.comp.selectedStunt, Game.comp.selectedChallenge, Game.comp.selectedCar, Game.comp.selectedGroup });

        Application.LoadLevel(Scenes.menu);
        // Gold on stages 0 to 2 leaves stage 3, which needs a car class. Play therefore opens
        // stage select with the class popup already up, its auto-open flag cleared, and challenge
        // 3 selected.
        WinGold(2);
        Engine.Run(0.1f);
        Tap(Page<NewTopMenuPage>().root, "play button");
        Assert.True(Shown(Page<StageSelectMenuPage>().root));
        Assert.True(Shown(Root("Car Class Popup")) && !Page<StageSelectMenuPage>().autoOpenCarClassPopupBox);
        Assert.Equal(3u, Game.comp.selectedChallenge);
        // Gold on stage 3 as well opens the next group. That makes goal 8 on stunt 4 the quick
        // play choice, and playing it selects that goal.
        WinGold(3);
        Tap(Root("Car Class Popup"), "back");
        Back();
        AssertQuickPlayShows(Goals.GetGoalTitleString(8), 4);
        Tap(Page<NewTopMenuPage>().root, "play button");
        Assert.Equal("Stunt_TokWhoppa", Engine.loadedLevelName);
        Assert.Equal(new uint[] { 4, 0, 0 }, new uint[] { Game.comp.selectedStunt, Game.comp.selectedChallenge, Game.comp.selectedCar });
        Assert.Equal(8, Game.comp.selectedGoal);
    }

    [Fact]
    public void StageSelectPlaysTheChosenStageInTheChosenClass()
    {
        // Everything is opened before the top page shows. Panel 1 is the shown group's second
        // stunt. Stage 4 becomes challenge 3 and the sports class becomes car 1, as the final
        // check shows.
        Tap(Top(() => PlayerProgress.SetEverythingOpen(1)), "stunts button");
        Tap(Find(Panel(1), "button"));
        NuiRoot stages = Page<StageSelectMenuPage>().root;
        Assert.Equal("Tip Top", Text(stages, "heading"));
        Tap(stages, "stage 4");
        Tap(Root("Car Class Popup"), "sports");
        Assert.Equal("Stunt_TipTop", Engine.loadedLevelName);
        Assert.Equal(new uint[] { 1, 3, 1 }, new uint[] { Game.comp.selectedStunt, Game.comp.selectedChallenge, Game.comp.selectedCar });
    }

    [Fact]
    public void StageSelectLocksAWonStageWithoutPermitsAndAForbiddenClass()
    {
        // Gold on stage 1 with no permits: its trophy shows index 3, and tapping it opens nothing,
        // since a completed stage needs a permit to replay. On stage 4 the compact class is
        // refused and the scene stays the menu.
        Tap(Top(() => { BeatGoals(1, 3); WinGold(0); PlayerProgress.SetRacePermits(0); }), "stunts button");
        Tap(Find(Panel(1), "button"));
        NuiRoot stages = Page<StageSelectMenuPage>().root;
        Assert.Equal(3, ((NuiMultiPicture)Find(Find(stages, "stage 1"), "trophy")).textureIndex);
        Tap(stages, "stage 1");
        Assert.False(PopupBox.isActivePopupBox);
        Tap(stages, "stage 4");
        Tap(Root("Car Class Popup"), "compact");
        Assert.Equal(Scenes.menu, Engine.loadedLevelName);
        Tap(Root("Car Class Popup"), "back");
        Back();
        Assert.True(Shown(Page<NewStuntsMenuPage>().root));
    }

    [Fact]
    public void DailyChallengesStartTheChosenGoal()
    {
        // Beating goals 1 to 3 and gold on the first group put goal 8 in the goals page's second
        // slot.
        Tap(Top(() => { BeatGoals(1, 3); WinGold(3); }), "challenges button");
        Tap(Page<MoreMenuPage>().root, "challenges button");
        NuiRoot goals = Page<GoalsMenuPage>().root;
        Assert.Equal(Goals.GetGoalTitleString(8), Text(Find(goals, "goal 2"), "title"));
        // Completing challenge 0 of stunt 4, the stage behind goal 8, makes that stage need a
        // permit. With none left, tapping the goal opens the permits popup instead of the level.
        RewardHandler.ChallengeCompleted(4, 0, 55f);
        PlayerProgress.SetRacePermits(0);
        Tap(goals, "goal 2");
        Assert.True(Shown(Root("Permits Popup")) && Engine.loadedLevelName == Scenes.menu);
        Tap(Root("Permits Popup"), "back");
        PlayerProgress.SetRacePermits(1);
        Tap(goals, "goal 2");
        Assert.Equal("Stunt_TokWhoppa", Engine.loadedLevelName);
        Assert.Equal(new uint[] { 4, 0, 0 }, new uint[] { Game.comp.selectedStunt, Game.comp.selectedChallenge, Game.comp.selectedCar });
        Assert.Equal(8, Game.comp.selectedGoal);
    }

    [Fact]
    public void MorePageLocksDailyChallengesAndGoesToSouvenirs()
    {
        NuiRoot top = Top();
        NuiRoot more = Page<MoreMenuPage>().root;
        NuiButton challenges = Find<NuiButton>(more, "challenges button");
        // Progress is changed while More is hidden and read when it is shown again. After goals 1
        // to 3, daily challenges open with one notification. After goals 4 to 7 they lock and the
        // notification hides. Opening everything unlocks them with four.
        BeatGoals(1, 3);
        Tap(top, "challenges button");
        Assert.False(challenges.locked);
        Assert.Equal("1", Text(Find(challenges, "notification"), "text"));
        Assert.True(Shown(Find(challenges, "notification")));
        Assert.False(Shown(Find(more, "friend challenges button")));
        Back();

        BeatGoals(4, 7);
        Tap(top, "challenges button");
        Assert.True(challenges.locked);
        Assert.False(Shown(Find(challenges, "notification")));
        Back();

        PlayerProgress.SetEverythingOpen(1);
        Tap(top, "challenges button");
        Assert.False(challenges.locked);
        Assert.Equal("4", Text(Find(challenges, "notification"), "text"));

        // The collection page replaces More, and each Back returns one level.
        Tap(more, "collection button");
        Assert.True(Shown(Page<CollectionMenuPage>().root) && !Shown(more));
        Back();
        Assert.True(Shown(more));
        Back();
        Assert.True(Shown(top));
    }

    [Fact]
    public void SteeringSettingsMarkTheChoiceMoveTheSensitivityAndAreSavedOnBack()
    {
        // Red marks the chosen control type, and the sensitivity's LESS control starts hidden.
        Tap(Top(), "settings button");
        NuiRoot page = Page<NewSettingsMenuPage>().root;
        NuiTextButton touch = Find<NuiTextButton>(page, "TOUCH"), accelerometer = Find<NuiTextButton>(page, "ACCELEROMETER");
        Assert.Equal(Color.red, touch.upColour);
        Assert.False(Shown(Find(page, "LESS")));
        Tap(accelerometer);
        Assert.Equal(Color.red, accelerometer.downColour);
        Assert.Equal(Color.white, touch.upColour);
        // Six taps of MORE bring the value to 1.00, and one LESS brings it to 0.90, the value
        // checked after the restart.
        for (int i = 0; i < 6; i++)
        {
            Tap(page, "MORE");
        }
        Assert.Equal("1.00", Text(page, "1.00"));
        Tap(page, "LESS");
        // The control type is still touch here; the choice only takes effect when the page is left
        // with Back.
        Assert.Equal(Settings.ControlType.TouchButtons, Settings.comp.controlType);
        Back();
        Assert.True(Shown(Page<NewTopMenuPage>().root));

        // Copying only the saved PlayerPrefs into a fresh folder and resetting there is a restart
        // that keeps just what was saved.
        string folder = Path.Combine(m_Folder, "restart");
        Directory.CreateDirectory(Path.Combine(folder, "files"));
        File.Copy(Path.Combine(m_Folder, "files", "PlayerPrefs.json"), Path.Combine(folder, "files", "PlayerPrefs.json"));
        Engine.Reset(folder);
        Tap(Top(), "settings button");
        Assert.Equal(Settings.ControlType.Accelerometer, Settings.comp.controlType);
        // Compared to four decimal places, since stepping by tenths need not land exactly on 0.9f.
        Assert.Equal(0.9f, Settings.comp.accelerometerSensitivity, 4);
        Assert.True(Shown(Find(Page<NewSettingsMenuPage>().root, "0.90")));
        Assert.Equal(Color.red, Find<NuiTextButton>(Page<NewSettingsMenuPage>().root, "ACCELEROMETER").upColour);
    }

    [Fact]
    public void DebugPageOpensEverythingResetsTheSaveAndCallsTheServices()
    {
        Tap(Top(), "debug");
        NuiRoot page = Page<DebugMenuPage>().root;
        Assert.True(Shown(Find(page, "English")));
        Tap(page, "(OPEN EVERYTHING)");
        Assert.Equal(1, PlayerProgress.GetEverythingOpen());

        // A purchase, both text file counters and the rewards opt-out are set before the reset.
        // The reset restores 200 coins and clears the purchase and the opt-out, but keeps both
        // text file keys.
        Store.comp.BuyStuntForCoins(4, 150);
        PlayerPrefs.SetInt(Game.comp.textFiles.prefsKey_LastRequested, 3);
        PlayerPrefs.SetInt(Game.comp.textFiles.prefsKey_LastDownloaded, 2);
        StigRewards.instance.DontShowAgain();
        Tap(page, "(RESET SAVE DATA)");
        Assert.Equal(0, PlayerProgress.GetEverythingOpen());
        Assert.Equal(200, PlayerProgress.GetStigCoins());
        Assert.Equal(0, PlayerProgress.GetHasPlayerBoughtStunt(4));
        Assert.Equal(3, PlayerPrefs.GetInt(Game.comp.textFiles.prefsKey_LastRequested));
        Assert.Equal(2, PlayerPrefs.GetInt(Game.comp.textFiles.prefsKey_LastDownloaded));
        Assert.Equal(0, PlayerPrefs.GetInt("StigRewardsDontShowAgain"));

        // The notification and rate buttons go through the logged plugin calls and openedURLs. The
        // rate link is the one the config names.
        Tap(page, "(CREATE LOCAL NOTIFICATION)");
        Tap(page, "(RATE APP)");
        Assert.Contains("EtceteraAndroid.scheduleNotification 30 This is the alert text!", PluginCalls.lines);
        Assert.Equal(new string[] { Dravevia.ConfigHandler.GetString("RateThisAppURL") }, Application.openedURLs);
        Tap(page, "(QUIT APP)");
        Assert.True(Engine.quitRequested);
    }
    /// <summary>
    /// Reaches the collection page from the top page by way of More.
    /// </summary>
    static NuiRoot Souvenirs(NuiRoot top)
    {
        Tap(top, "challenges button");
        Tap(Page<MoreMenuPage>().root, "collection button");
        return Page<CollectionMenuPage>().root;
    }

    [Fact]
    public void CollectionPageShowsEachClassesChassisAndPostsTheSheet()
    {
        NuiRoot page = Souvenirs(Top());
        // The compact class button is found through its 1/45 count label. Exactly two class
        // buttons show 0/45.
        NuiButton compact = (NuiButton)Find(page, "1/45").parent;
        NuiButton roadster = Find<NuiButton>(page, "ID_roadster"), british = Find<NuiButton>(page, "ID_british");
        Assert.Equal(2, Array.FindAll(Find(page, "buttons").children, c => Find(c, "0/45") != null).Length);
        Assert.True(compact.locked);
        // The owned roadster is white with stars, and the unowned british chassis is grey without
        // them. Roadster starts selected, and the highlight moves to each tapped chassis.
        Assert.Equal(Color.white, roadster.upColour);
        Assert.True(Shown(Find(roadster, "stars")));
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), british.upColour);
        Assert.False(Shown(Find(british, "stars")));
        Assert.Equal("Roadster", Text(page, "info"));
        Assert.Equal(roadster.position, Find(page, "hilight").position);
        Tap(british);
        Assert.Equal("Little Classic", Text(page, "info"));
        Assert.Equal(british.position, Find(page, "hilight").position);
        // The second class button switches the grid: roadster hides and the rally chassis shows.
        Tap(Find(page, "buttons").children[1]);
        Assert.Equal("Rally", Text(page, "info"));
        Assert.False(Shown(roadster));
        Assert.True(Shown(Find(page, "ID_rally")));

        // A faked logged-in user lets the facebook share go through. After posting, the button
        // hides, and the post carries the collection caption and the same byte array PNGCamera
        // produced.
        Facebook.instance.users["7"] = new Hashtable { { "name", "Sam" } };
        Facebook.instance.loginId = "7";
        Assert.True(Shown(Find(page, "twitter")));
        Tap(page, "facebook");
        Assert.False(Shown(Find(page, "facebook")));
        Assert.Equal(Dravevia.TextHandler.GetString("facebookcarcollectionMess"), Facebook.instance.posts[0]["caption"]);
        Assert.Same(Page<PNGCamera>().imageBytes, Facebook.instance.posts[0]["picture"]);

        Back();
        // The share buttons hide when the network is unreachable and when the language is Chinese.
        // Each case is read after reopening the page.
        Application.internetReachability = NetworkReachability.NotReachable;
        Tap(Page<MoreMenuPage>().root, "collection button");
        Assert.False(Shown(Find(page, "facebook")) || Shown(Find(page, "twitter")));
        Back();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Game.systemLanguage = "Chinese";
        Tap(Page<MoreMenuPage>().root, "collection button");
        Assert.False(Shown(Find(page, "facebook")) || Shown(Find(page, "twitter")));
    }

    [Fact]
    public void ShareCollectionSavesTheGridAsAPictureAndTweetsIt()
    {
        Top();
        // About 0.3 seconds after the top page shows, the share grid has been laid out and
        // captured.
        Engine.Run(0.3f);
        NuiRoot share = Root("share");
        NuiPicture muscle = Find<NuiPicture>(share, "ID_muscle");
        Assert.Equal(new Vector2(0f, -116f), muscle.localPosition);
        Assert.Equal(new Vector2(0.8f, 0.8f), muscle.scale);
        // The unowned muscle chassis is drawn half grey, while the owned roadster stays white.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), muscle.colour);
        Assert.Equal(Color.white, Find<NuiPicture>(share, "ID_roadster").colour);
        Assert.False(Shown(Find(share, "root container")));
        // The grid and the capture camera are both off again once the picture is taken.
        Assert.False(Page<PNGCamera>().gameObject.active);

        byte[] png = File.ReadAllBytes(Path.Combine(Application.temporaryCachePath, "ShareCollection.png"));
        Assert.Equal(Page<PNGCamera>().imageBytes, png);
        // In the PNG format, bytes 16 to 23 hold the image width and height, so this pins the
        // picture's size.
        Assert.Equal(new byte[] { 0, 0, 4, 0, 0, 0, 2, 0 }, png[16..24]);

        TwitterAndroid.account = "player";
        Page<ShareCollection>().ShareOnTwitter();
        // The tweet text is the account, the localized caption and the picture's byte count.
        Assert.Equal("player: " + Dravevia.TextHandler.GetString("twittercarcollectionMess") + " [" + png.Length + " bytes]", TwitterAndroid.posts[0]);
    }

    [Fact]
    public void FriendChallengesPageSetsTheOverlayWhileShownAndBackReturns()
    {
        Top();
        ScreenOverlay overlay = Game.comp.screenOverlay;
        ScreenOverlay.State before = overlay.currentState;
        // The page is reached through GoToPage instead of a button. While it is shown, the overlay
        // is visible at camera depth 45 and depth W; Back restores the overlay's earlier state.
        MainMenu.comp.GoToPage(Page<FriendChallengesMenuPage>());
        Engine.Frame();
        Assert.True(Shown(Page<FriendChallengesMenuPage>().root));
        Assert.False(overlay.hidden);
        Assert.Equal(45f, overlay.cameraDepth);
        Assert.Equal(Dravevia.UIDEPTH.W, overlay.depth);
        Back();
        Assert.Equal(before, overlay.currentState);
        Assert.True(Shown(Page<NewTopMenuPage>().root));
    }

    static NuiControl Panel(int index)
    {
        // The shown group's stunt panels, in order.
        return Find(Page<NewStuntsMenuPage>().root, "panels container").children[index];
    }

    [Fact]
    public void StuntsPageShowsTheGroupsStuntsAndSellsThem()
    {
        // Set before the page shows, so it opens on the second group, whose first panel is stunt
        // 4.
        StuntGroupsBar.SetGroupToShow(1);
        Tap(Top(() => { BeatGoals(1, 3); WinGold(3); }), "stunts button");
        NuiRoot page = Page<NewStuntsMenuPage>().root;
        Assert.Equal("TOK WHOPPA", Text(Panel(0), "title"));
        Assert.Equal(StuntDataManager.GetStuntDescription(4).ToUpper(), Text(Panel(0), "description"));
        // Unbought stunt 4 shows its 150 coin price with icon index 0.
        Assert.Equal("150", Text(Panel(0), "text"));
        Assert.Equal(0, ((NuiMultiPicture)Find(Panel(0), "icon")).textureIndex);
        Assert.True(Shown(Find(Panel(0), "icon")));
        Assert.Equal(0, ((NuiMultiPicture)Find(Panel(0), "trophy 0")).textureIndex);
        // Opening the page logs the last stunt played, 3, with no fails.
        Assert.Contains("AnalyticsService.LogEvent EngageStuntSelectAfterStunt stunt=3 fails=0", AnalyticsService.calls);

        Tap(Find(Panel(0), "button"));
        Assert.True(Shown(Root("Buy Stunt Popup")));
        // While the buy popup is open, the page's buttons are disabled.
        Assert.True(Find(page, "button").disabled);
        Assert.Equal("150", Text(Root("Buy Stunt Popup"), "cost"));
        // The purchase takes 150 of 200 coins, leaving 50, and the panel then reads PLAY without
        // the price icon. Stunt 5 costs more than 50, so its buy keeps the popup open and leaves
        // the stunt unbought.
        Tap(Root("Buy Stunt Popup"), "buy");
        Assert.False(PopupBox.isActivePopupBox);
        Assert.Equal(50, PlayerProgress.GetStigCoins());
        Assert.Equal("PLAY", Text(Panel(0), "text"));
        Assert.False(Shown(Find(Panel(0), "icon")));
        Tap(Find(Panel(1), "button"));
        Tap(Root("Buy Stunt Popup"), "buy");
        Assert.True(Shown(Root("Buy Stunt Popup")));
        Assert.Equal(0, PlayerProgress.GetHasPlayerBoughtStunt(5));
        Tap(Root("Buy Stunt Popup"), "back");
        // Substring(26) strips the AnalyticsService.LogEvent prefix seen above, leaving the event
        // name and its fields.
        Assert.Equal(new string[] { "OpenStuntPurchase stunt=4", "StuntPurchased name=Tok Whoppa stunt=4 coins=150 dollars=0", "OpenStuntPurchase stunt=5" },
            AnalyticsService.calls.FindAll(c => c.Contains("Purchase")).ConvertAll(c => c.Substring(26)));

        // Group 3 is locked, and its title shows in the locked box. With everything open, group
        // 4's first stunt is free and group 3's costs 1 with icon index 1. Group 1's first stunt,
        // won at gold, reads PLAY and leads to stage select.
        Tap(Root("Stunts Menu Page groups"), "group 3");
        Assert.True(Shown(Find(page, "locked box")));
        Assert.Equal(Dravevia.TextHandler.GetString("stuntgroup3Mess").ToUpper(), Text(Find(page, "locked box"), "title"));
        PlayerProgress.SetEverythingOpen(1);
        Tap(Root("Stunts Menu Page groups"), "group 4");
        Assert.Equal("FREE", Text(Panel(0), "text"));
        Assert.False(Shown(Find(Panel(0), "icon")));
        Tap(Root("Stunts Menu Page groups"), "group 3");
        Assert.Equal("1", Text(Panel(0), "text"));
        Assert.Equal(1, ((NuiMultiPicture)Find(Panel(0), "icon")).textureIndex);
        Tap(Root("Stunts Menu Page groups"), "group 1");
        Assert.False(Shown(Find(page, "locked box")));
        Assert.Equal("PLAY", Text(Panel(0), "text"));
        Assert.Equal(3, ((NuiMultiPicture)Find(Panel(0), "trophy 3")).textureIndex);
        Tap(Find(Panel(0), "button"));
        Assert.True(Shown(Page<StageSelectMenuPage>().root));
        Assert.Equal(new uint[] { 0, 0 }, new uint[] { Game.comp.selectedGroup, Game.comp.selectedStunt });
    }
}

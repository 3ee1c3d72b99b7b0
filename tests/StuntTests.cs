/*
 * Plays stunt scenes the way a player would and checks how the game responds. Each test loads a
 * stunt through Load, then presses UI controls by name, fires triggers and collisions on the car,
 * and advances simulated time with Engine.Run and Engine.Frame. Shown and Tap both look a control
 * up by name or text under a named UI root, so every assertion about buttons goes through that one
 * lookup. Before some steps, private static fields on StuntUI and ModalAd are set by reflection:
 * one brings back the long intro wait, the other shows whether an advert was asked for. The class
 * also listens for special-type broadcasts and keeps them, in order, in m_Heard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class StuntTests : World, IBroadcastListener
{
    /// <summary>
    /// One touch at the origin serves every tap; Tap hands it straight to a control's TouchEnded,
    /// so the control is picked by name rather than by where a touch lands.
    /// </summary>
    static readonly CustomTouch s_Touch = new CustomTouch(Vector2.zero);

    /// <summary>
    /// Holds each special-type broadcast as "call type", in arrival order, for the sequence
    /// assertion at the end of the special-abilities test.
    /// </summary>
    List<string> m_Heard = new List<string>();

    bool IBroadcastListener.Listen(IBroadcast broadcast)
    {
        SpecialTypeBroadcast.Content content = (SpecialTypeBroadcast.Content)broadcast.content;
        // The expected entries read like "BeginUse S_Jet", so m_Id carries the call and
        // m_SpecialType the ability.
        m_Heard.Add(content.m_Id + " " + content.m_SpecialType);
        return false;
    }

    /// <summary>
    /// Loads a stunt's scene as quick play does, with a menu scene to come back to, and runs its
    /// intro (the first intro's long wait is the first test's).
    /// </summary>
    static void Load(uint stunt, uint challenge, int goal = -1, Action menu = null)
    {
        // The lasting objects are rebuilt before anything below registers levels or writes
        // selections into Game.comp.
        Engine.BuildScene(Scenes.BuildLasting);
        Scenes.Register();
        // The menu builder defaults to an empty action, so a test that leaves for the menu still
        // finds the level registered; the stunts-page test passes a builder that adds a
        // StuntGroupsBar.
        Engine.RegisterLevel(Scenes.menu, menu ?? (() => { }));
        // Marks the intro as already had, so Load's 1.5 seconds are enough to reach PLAY; the
        // first-intro test sets it back and reloads.
        SetFirstIntro(false);
        Game.comp.selectedStunt = stunt;
        Game.comp.selectedChallenge = challenge;
        // Only the goal-run test passes a goal (1); every other test keeps the default -1.
        Game.comp.selectedGoal = goal;
        Application.LoadLevel(StuntDataManager.GetScene((int)stunt));
        Engine.Run(1.5f);
    }

    static void SetFirstIntro(bool first)
    {
        // Stores the negation: SetFirstIntro(true) writes false into havedelayedshowingplaybutton,
        // and that brings back a wait of about 10 s before PLAY. If the field is not found,
        // GetField returns null and this line throws.
        typeof(StuntUI).GetField("havedelayedshowingplaybutton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !first);
    }

    static NuiControl Control(string root, string name)
    {
        // Goes through World.Find, which matches a control's name or a NuiText's text and returns
        // null when nothing matches; Shown and Tap then throw, which fails the test.
        return Find(Root(root), name);
    }

    static bool Shown(string name, string root = "in stunt ui")
    {
        // Reads only this control's own hidden flag, not its parents'.
        return !Control(root, name).hidden;
    }

    static void Tap(string name, string root = "in stunt ui")
    {
        // TouchEnded fires the handlers at once; the 0.1 s that follows lets frame-driven
        // reactions happen. It also adds to run times, which is why run lengths below come out 0.1
        // s over the seconds driven.
        Control(root, name).TouchEnded(s_Touch);
        Engine.Run(0.1f);
    }

    static void Enter(string trigger)
    {
        // Delivers the trigger message straight to the named object with the car's collider, as a
        // physics contact would, then runs one frame so the game can react.
        GameObject.Find(trigger).SendMessage("OnTriggerEnter", Car.comp.GetComponent<Collider>());
        Engine.Frame();
    }

    static void Hit(float speed)
    {
        // The impact speed rides on z; the fail test shows speeds 5, 15 and 20 giving 0, 40 and
        // 100 % damage.
        Car.comp.SendMessage("OnCollisionEnter", new Collision(new Vector3(0f, 0f, speed)));
        Engine.Frame();
    }

    /// <summary>
    /// Goals 1 to 3 beaten, from the objects that last through the scenes.
    /// </summary>
    static void BeatTheBeginnerGoals()
    {
        // Tests call this before Load, so the goals are already on record when the end-of-run UI
        // decides what to offer; compare the two CONTINUE tests.
        Engine.BuildScene(Scenes.BuildLasting);
        RewardHandler.GoalCompleted(1, 50f);
        RewardHandler.GoalCompleted(2, 50f);
        RewardHandler.GoalCompleted(3, 2000f);
    }

    /// <summary>
    /// PLAY, then the finish after that many seconds.
    /// </summary>
    static void Drive(float seconds)
    {
        // The finish is entered seconds + 0.1 after PLAY is pressed, because Tap itself runs 0.1
        // s; Drive(70f) makes a 70.1 s run.
        Tap("play");
        Engine.Run(seconds);
        Enter("Finish");
    }

    static void NoAdAskedFor()
    {
        // After this, a null ModalAd.showResult means no advert was asked for, and any value
        // (false in the beginner test) means one was.
        typeof(ModalAd).GetField("m_ShowResult", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static bool Reported(string line)
    {
        // Whole-line match against every plugin call logged so far; the achievements test clears
        // the log so it can count only the later calls.
        return PluginCalls.lines.Contains(line);
    }

    [Fact]
    public void StuntRunFromIntroToResult()
    {
        // Load runs a non-first intro; the level is then loaded again with the first-intro flag
        // set, so the long wait applies.
        Load(0, 0);
        SetFirstIntro(true);
        Application.LoadLevel(StuntDataManager.GetScene(0));
        // PLAY is still hidden at 9.5 s and has appeared by 10.5 s.
        Engine.Run(9.5f);
        Assert.False(Shown("play"));
        Engine.Run(1f);
        Assert.True(Shown("play"));
        Tap("play");
        Assert.True(Car.PlayerIsInControl);
        Assert.False(Shown("play"));
        // Three permits are left right after PLAY on the reset profile.
        Assert.Equal(3, PlayerProgress.GetRacePermits());
        // PLAY's 0.1 s plus 10 s of driving give the 0:10.10 best checked below, which earns gold.
        Engine.Run(10f);
        Enter("Finish");

        Assert.False(Car.PlayerIsInControl);
        Assert.True(StuntDataManager.QuickCheckForGoldTrophy(0, 0));
        Assert.Equal(RewardHandler.rewardFlags.R_NOVICEGOLDBEATENNOTROPHY, RewardHandler.GetLastReward());
        Assert.Equal("0:10.10", PlayerProgress.GetCurrentPersonalBestString(0, 0));
        Assert.Equal(PlayerProgress.PreviousGameType.STUNT, PlayerProgress.m_previousgametype);
        // The scoreboard shows one frame after the finish and is gone 5.6 s later.
        Engine.Frame();
        Assert.True(Shown("score", "scoreboard"));
        Engine.Run(5.6f);
        Assert.False(Shown("score", "scoreboard"));
        // A first medal below pro steers the player to the next stage: no PLAY AGAIN or CONTINUE.
        Assert.True(Shown("specialbutton"));
        Assert.False(Shown("next"));
        Assert.False(Shown("play again"));
        Assert.True(Shown("facebook"));
        Assert.True(Shown("twitter"));
        Assert.True(Shown("medal", "Won A Medal Popup"));
        // The first tap only leaves the medal popup up; once it is closed with back, the same
        // button loads challenge 1, the Rookie Challenge.
        Tap("specialbutton");
        Assert.True(Shown("medal", "Won A Medal Popup"));
        Tap("back", "Won A Medal Popup");
        Tap("specialbutton");
        Engine.Run(1f);
        Assert.Equal(1u, Game.comp.selectedChallenge);
        Assert.NotNull(GameObject.Find("Rookie Challenge"));
        Assert.Null(GameObject.Find("Novice Challenge"));
    }

    [Fact]
    public void ContinueAsksForAnAdThenGoesToTheMainMenuForABeginner()
    {
        Load(0, 0);
        // A 70.1 s run earns nothing (R_NONE), so CONTINUE and PLAY AGAIN both show.
        Drive(70f);
        Assert.Equal(RewardHandler.rewardFlags.R_NONE, RewardHandler.GetLastReward());
        Engine.Run(6f);
        Assert.True(Shown("next"));
        Assert.True(Shown("play again"));
        NoAdAskedFor();
        // A non-null false result means an advert was asked for, and the menu scene loads.
        Tap("next");
        Assert.False(ModalAd.showResult.Value);
        Assert.Equal(Scenes.menu, Engine.loadedLevelName);
    }

    [Fact]
    public void ContinueOpensTheEndOfStuntPopupPastTheBeginnerGoalsAndPlayAgainUsesAPermit()
    {
        BeatTheBeginnerGoals();
        RewardHandler.ChallengeCompleted(0, 0, 55f);
        Load(0, 0);
        Drive(70f);
        // Here PLAY leaves two permits.
        Assert.Equal(2, PlayerProgress.GetRacePermits());
        Engine.Run(6f);
        // The upgrade lesson is due: CONTINUE alone, with no advert.
        Assert.True(Shown("next"));
        Assert.False(Shown("play again"));
        NoAdAskedFor();
        Tap("next");
        // A null result: this CONTINUE asked for no advert.
        Assert.Null(ModalAd.showResult);
        Assert.True(Shown("garage", "End Of Stunt Popup"));
        Assert.False(Shown("back", "End Of Stunt Popup"));
        Assert.False(Shown("new stunt", "End Of Stunt Popup"));

        // PLAY AGAIN in the popup spends a permit (2 to 1) and hands back control at once; the
        // finish 1 s later gives 0:01.10, a new best over the 70.1 s run.
        Tap("play again", "End Of Stunt Popup");
        Assert.Equal(1, PlayerProgress.GetRacePermits());
        Assert.True(Car.PlayerIsInControl);
        Assert.False(Shown("ok", "End Of Stunt Popup"));
        Engine.Run(1f);
        Enter("Finish");
        Assert.Equal("0:01.10", PlayerProgress.GetCurrentPersonalBestString(0, 0));
    }

    [Fact]
    public void AFirstTrophyWhileTheUpgradeLessonIsDueStillLeadsOn()
    {
        // Unlike the test above, stage 0,0 has no earlier result, so this 55 s run is a first
        // trophy; CONTINUE still opens the popup with GARAGE.
        BeatTheBeginnerGoals();
        Load(0, 0);
        Drive(55f);
        Engine.Run(6f);
        Assert.True(Shown("next"));
        Tap("next");
        Assert.True(Shown("garage", "End Of Stunt Popup"));
    }

    [Fact]
    public void WithNoPermitsNeitherTheEndOfStuntPopupNorPlayStartsAWonStage()
    {
        // No permits, the permit lesson status set to needing announcement 4, and stage 0,1 marked
        // as won.
        BeatTheBeginnerGoals();
        RewardHandler.ChallengeCompleted(0, 1, 50f);
        PlayerProgress.SetRacePermits(0);
        PlayerProgress.SetPermitLessonStatus(PlayerProgress.permitLessonStatusEnum.premitsAnnoucment3DoneNeedingAnnouncment4);
        Load(0, 0);
        Drive(55f);
        Engine.Run(6f);
        Tap("next");
        // Neither PLAY AGAIN nor SELECT STAGE starts a run: GARAGE stays shown and the car stays
        // out of control.
        Tap("play again", "End Of Stunt Popup");
        Tap("select stage", "End Of Stunt Popup");
        Assert.True(Shown("garage", "End Of Stunt Popup"));
        Assert.False(Car.PlayerIsInControl);

        Load(0, 1);
        // On the won stage PLAY fails too, and the permits popup reads 0.
        Tap("play");
        Assert.False(Car.PlayerIsInControl);
        Assert.Equal("0", ((NuiText)Control("Permits Popup", "permits")).text);
    }

    [Fact]
    public void AFailColliderOrFullDamageFailsTheRunAndPlayAgainWaitsForAPermit()
    {
        Engine.BuildScene(Scenes.BuildLasting);
        RewardHandler.ChallengeCompleted(0, 0, 55f);
        PlayerProgress.SetRacePermits(1);
        Load(0, 0);
        Tap("play");
        Enter("Fail Collider");
        // The fail collider ends the run at once with the failure reward.
        Assert.Equal(RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED, RewardHandler.GetLastReward());
        Assert.False(Car.PlayerIsInControl);
        Engine.Run(2.1f);
        Assert.True(Shown("options"));
        Assert.True(Shown("play again"));
        // PLAY AGAIN shows but is locked, and tapping it does nothing.
        Assert.True(Control("in stunt ui", "play again").locked);
        Tap("play again");
        Assert.False(Car.PlayerIsInControl);

        // Once a permit is given, the button unlocks within 0.6 s, and pressing it spends that
        // permit.
        PlayerProgress.SetRacePermits(1);
        Engine.Run(0.6f);
        Assert.False(Control("in stunt ui", "play again").locked);
        Tap("play again");
        Assert.True(Car.PlayerIsInControl);
        Assert.Equal(0, PlayerProgress.GetRacePermits());
        // Impact speeds 5, 15 and 20 take damage to 0, 40 and then 100 %.
        Hit(5f);
        Assert.Equal(0f, Car.comp.GetCarDamagePercentage());
        Hit(15f);
        Assert.Equal(40f, Car.comp.GetCarDamagePercentage());
        Hit(20f);
        Assert.Equal(100f, Car.comp.GetCarDamagePercentage());
        Enter("Finish");
        Engine.Run(1.5f);
        // The fail count is 1 after 1.5 s and 2 after another 0.6 s, and no gold is awarded.
        Assert.Equal(1, PlayerProgress.m_laststuntfailcount);
        Engine.Run(0.6f);
        Assert.Equal(2, PlayerProgress.m_laststuntfailcount);
        Assert.False(StuntDataManager.QuickCheckForGoldTrophy(0, 0));
    }

    [Fact]
    public void EndOfStuntPopupTeachesThePermitLessonsInTurnWhenNoPermitsAreLeft()
    {
        Engine.BuildScene(Scenes.BuildLasting);
        PlayerProgress.SetRacePermits(0);
        Load(0, 0);
        Tap("play");
        Enter("Fail Collider");
        Engine.Run(2.1f);
        // Each round reopens the popup from OPTIONS; lessons 1, 3 and 5 come in turn, and lesson 2
        // follows lesson 1 on the same visit after its OK.
        string[] lessons = { "permitslesson1Mess", "permitslesson3Mess", "permitslesson5Mess" };
        for (int lesson = 0; lesson < 3; lesson++)
        {
            Tap("options");
            Assert.Equal(Dravevia.TextHandler.GetString(lessons[lesson]), ((NuiText)Control("End Of Stunt Popup", "lesson")).text);
            Assert.False(Shown("garage", "End Of Stunt Popup"));
            Tap("ok", "End Of Stunt Popup");
            if (lesson == 0)
            {
                Assert.Equal(Dravevia.TextHandler.GetString("permitslesson2Mess"), ((NuiText)Control("End Of Stunt Popup", "lesson")).text);
                Tap("ok", "End Of Stunt Popup");
            }
            Assert.False(Shown("ok", "End Of Stunt Popup"));
            // The permits popup follows the last OK on every round but the first.
            Assert.Equal(lesson > 0, Shown("permits", "Permits Popup"));
            Tap("back", "Permits Popup");
        }
        // After the three rounds, OPTIONS offers GARAGE, and that leads to the menu.
        Tap("options");
        Assert.True(Shown("garage", "End Of Stunt Popup"));
        Tap("garage", "End Of Stunt Popup");
        Assert.Equal(Scenes.menu, Engine.loadedLevelName);
    }

    [Fact]
    public void ChallengeManagerRunsTheSelectedChallengeAndCountsOnlyTheFirstResult()
    {
        // Stunt 1, challenge 2 is the expert one; only its start point, mechanism and specific
        // objects are active, the novice ones are not.
        Load(1, 2);
        Challenge expert = ChallengeManager.comp.currentChallenge;
        Assert.Equal(Challenge.ChallengeDifficulty.Expert, expert.difficulty);
        Assert.True(expert.m_CarStartPoint.gameObject.active);
        Assert.True(expert.stuntMechanism.gameObject.active);
        Assert.True(expert.m_Specific[0].active);
        Assert.False(ChallengeManager.comp.m_NoviceChallenge.stuntMechanism.gameObject.active);
        Assert.False(ChallengeManager.comp.m_NoviceChallenge.m_Specific[0].active);

        Tap("play");
        GameObject finish = GameObject.Find("Finish");
        // Both triggers fire before a single frame runs; the failure is what counts.
        GameObject.Find("Fail Collider").SendMessage("OnTriggerEnter", Car.comp.GetComponent<Collider>());
        finish.SendMessage("OnTriggerEnter", Car.comp.GetComponent<Collider>());
        Engine.Frame();
        Assert.Equal(RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED, RewardHandler.GetLastReward());

        Engine.Run(2.1f);
        Tap("play again");
        Enter("Finish");
        // The second result, a finish, changes nothing: the reward stays R_NONE.
        Assert.Equal(RewardHandler.rewardFlags.R_NONE, RewardHandler.GetLastReward());
        Engine.Run(6f);
        // The special button leads to the menu and deactivates the expert challenge and its
        // mechanism.
        Tap("specialbutton");
        Assert.False(expert.gameObject.active);
        Assert.False(expert.stuntMechanism.gameObject.active);
        Assert.Equal(Scenes.menu, Engine.loadedLevelName);
    }

    [Fact]
    public void SpecialAbilitiesPushSwingAndBroadcastUntilPlayResetsThem()
    {
        Load(0, 0);
        BroadcastManager.comp.AttachListener(this, "SpecialTypeBroadcast");
        Rigidbody body = Car.comp.rigidbody;
        CarAddOn addOn = Car.comp.GetAddOnAtLocation(CarLocators.Location.Top);
        Assert.False(addOn.m_ParticleEmitters[0].emit);
        // A jet use starts the top add-on's particles; only the jet gets a ContinueUse in the
        // heard list.
        SpecialType.comp.BeginUse(0, CarPartData.specialType.S_Jet, 50);
        Assert.True(addOn.m_ParticleEmitters[0].emit);
        SpecialType.comp.ContinueUse();
        SpecialType.comp.EndUse();
        // A ram begun before PLAY pushes along z by about 1.1e6 with no lift; 2.1 s later the
        // particles have stopped.
        SpecialType.comp.BeginUse(0, CarPartData.specialType.S_Ram, 100);
        Engine.Run(2.1f);
        Assert.False(addOn.m_ParticleEmitters[0].emit);
        Assert.InRange(body.addedForce.z, 1099999f, 1110001f);
        Assert.Equal(0f, body.addedForce.y);
        Assert.True(SpecialType.comp.hasBeenUsed);

        Tap("play");
        // PLAY clears hasBeenUsed.
        Assert.False(SpecialType.comp.hasBeenUsed);
        SpecialType.comp.BeginUse(0, CarPartData.specialType.S_Ram, 100);
        // After PLAY a ram lifts by 925000 on y and counts as one trigger.
        Assert.Equal(925000f, body.addedForce.y);
        Assert.Equal(1, Car.comp.GetRamJustTriggered());
        SpecialType.comp.EndUse();
        // A second ram straight away, and a third 1.1 s later with the car at height 2, leave the
        // y force at 925000, yet each still broadcasts its begin and end.
        SpecialType.comp.BeginUse(0, CarPartData.specialType.S_Ram, 100);
        SpecialType.comp.EndUse();
        Engine.Run(1.1f);
        Car.comp.transform.position = new Vector3(0f, 2f, 0f);
        SpecialType.comp.BeginUse(0, CarPartData.specialType.S_Ram, 100);
        SpecialType.comp.EndUse();
        Assert.Equal(925000f, body.addedForce.y);

        Animation pendulum = addOn.bits[0].animations[0];
        // Two-wheels starts the pendulum swing; the car is on two wheels at 0.3 s and off again by
        // 3.6 s, with the swing back playing.
        SpecialType.comp.BeginUse(0, CarPartData.specialType.S_TwoWheels, 100);
        Assert.True(pendulum.IsPlaying("PendulumSwing"));
        Engine.Run(0.3f);
        Assert.True(Car.comp.GetIsDrivingOnTwoWheels());
        Engine.Run(3.3f);
        Assert.False(Car.comp.GetIsDrivingOnTwoWheels());
        Assert.True(pendulum.IsPlaying("PendulumSwingBack"));
        // Every begin and end call is broadcast, including the rams that added no force.
        Assert.Equal(new string[] { "BeginUse S_Jet", "ContinueUse S_Jet", "EndUse S_Jet", "BeginUse S_Ram", "EndUse S_Ram",
            "BeginUse S_Ram", "EndUse S_Ram", "BeginUse S_Ram", "EndUse S_Ram", "BeginUse S_TwoWheels" }, m_Heard);
    }

    [Fact]
    public void AchievementsUnlockDuringPlayAfterARunAndInTheMenusAndAreReportedAgain()
    {
        Engine.BuildScene(Scenes.BuildLasting);
        RewardHandler.ChallengeCompleted(0, 0, 55f);
        Load(0, 0);
        Tap("play");
        Car.comp.rigidbody.velocity = new Vector3(0f, 0f, 60f);
        // With 60 on z, the first unlock appears between 0.9 and 1.2 s, and the same step reports
        // to GameCenter and GameCircle.
        Engine.Run(0.9f);
        Assert.False(Reported("OF.UnlockAchievement 1355192"));
        Engine.Run(0.3f);
        Assert.True(Reported("OF.UnlockAchievement 1355192"));
        Assert.True(Reported("GameCenter.ReportAchievement 200Club_ID 100"));
        Assert.True(Reported("GameCircleWrapper.updateAchievementProgress 200Club_ID 100"));
        // A hit at 30 unlocks one achievement but not another.
        Hit(30f);
        Assert.True(Reported("OF.UnlockAchievement 1384492"));
        Assert.False(Reported("OF.UnlockAchievement 1353892"));
        Engine.Run(2.1f);
        Assert.True(Reported("GameCenter.ReportAchievement AnyTrophy_ID 100"));

        // The player comes back on the sixth day in a row.
        string[] player = PlayerPrefs.GetString("Player").Split(',');
        // Field 7 of the comma-separated Player record is overwritten, and the progress is
        // reloaded before a menu is built.
        player[7] = "6";
        PlayerPrefs.SetString("Player", string.Join(",", player));
        PlayerProgress.LoadPlayerProgress();
        Engine.BuildScene(() =>
        {
            MainMenu menu = Add<MainMenu>("Menu");
            menu.m_FirstPage = Add<NewMenuPage>("Page");
        });
        // One frame of the new menu reports the streak achievement.
        Engine.Frame();
        Assert.True(Reported("GameCircleWrapper.updateAchievementProgress 247_ID 100"));

        PluginCalls.lines.Clear();
        // With the log cleared, MakeSureAchievementsUptoDate reports all four unlocks again in
        // this order, 12 plugin lines in all.
        Achievements.MakeSureAchievementsUptoDate();
        Assert.Equal(new string[] { "OF.UnlockAchievement 1355192", "OF.UnlockAchievement 1384492", "OF.UnlockAchievement 1385302", "OF.UnlockAchievement 1353892" },
            PluginCalls.lines.FindAll(line => line.StartsWith("OF.")));
        Assert.Equal(12, PluginCalls.lines.Count);
    }

    [Fact]
    public void CompletionSavesTheSnapshotOnceAndTheSocialButtonsPostItWithTheirText()
    {
        // Fake logged-in accounts give both social buttons someone to post as.
        Facebook.instance.users["7"] = new System.Collections.Hashtable { { "name", "Sam" } };
        Facebook.instance.loginId = "7";
        TwitterAndroid.account = "sam";
        Load(0, 0);
        string png = Path.Combine(Application.temporaryCachePath, "SocialSnapshot.png");
        Drive(70f);
        Engine.Run(0.2f);
        // Within 0.2 s of the completion, the snapshot file matches imageBytes and the snapshot
        // camera's object is inactive.
        Assert.Equal(File.ReadAllBytes(png), SocialSnapshotCamera.instance.imageBytes);
        Assert.False(SocialSnapshotCamera.instance.gameObject.active);
        File.Delete(png);
        Engine.Run(6f);
        Tap("play again");
        Engine.Run(55f);
        Enter("Finish");
        Engine.Run(6f);
        // The second completion writes no new file, but the image from the first is still held.
        Assert.False(File.Exists(png));
        byte[] image = SocialSnapshotCamera.instance.imageBytes;
        Assert.NotEmpty(image);

        string text = SocialHelper.GetTextToPostOnFacebook();
        Assert.Contains(Dravevia.TextHandler.GetString("socialbronzeMess"), text);
        Tap("facebook");
        // The confirm popup shows exactly the Facebook text, and the post keeps the very same byte
        // array as its picture.
        Assert.Equal(text, ((NuiText)Control("Social Post Confirm Popup", "post")).text);
        Tap("ok", "Social Post Confirm Popup");
        Engine.Run(1f);
        Assert.Equal(text, Facebook.instance.posts[0]["caption"]);
        Assert.Same(image, Facebook.instance.posts[0]["picture"]);
        // After posting, each social button hides.
        Assert.False(Shown("facebook"));
        Tap("twitter");
        Tap("ok", "Social Post Confirm Popup");
        Engine.Run(1f);
        // The Twitter post takes the form "account: text [byte count bytes]".
        Assert.Equal("sam: " + SocialHelper.GetTextToPostOnTwitter() + " [" + image.Length + " bytes]", TwitterAndroid.posts[0]);
        Assert.False(Shown("twitter"));
    }

    [Fact]
    public void IntroCameraCirclesTheCarAtItsSweepOfDistancesAndHeightsUntilPlay()
    {
        Load(0, 0);
        Transform camera = GameObject.Find("Intro Camera").transform;
        // The car is moved off the origin, and one frame lets the camera follow before the checks.
        Car.comp.transform.position = new Vector3(1f, 2f, 3f);
        Engine.Frame();
        for (int frame = 0; frame < 600; frame++)
        {
            Engine.Frame();
            Vector3 offset = camera.position - Car.comp.transform.position;
            float flat = new Vector3(offset.x, 0f, offset.z).magnitude;
            // In every frame the flat distance stays within 3.5 to 10, the height is half of it (8
            // out means 4 up), and forward points opposite the offset, so the camera faces the
            // car.
            Assert.InRange(flat, 3.49f, 10.01f);
            Assert.Equal(flat / 2f, offset.y, 3);
            Assert.True((camera.forward + offset.normalized).magnitude < 0.001f);
        }
        // After PLAY the camera holds still for a second and IntroCamera is off.
        Tap("play");
        Vector3 at = camera.position;
        Engine.Run(1f);
        Assert.Equal(at, camera.position);
        Assert.False(camera.GetComponent<IntroCamera>().enabled);
    }

    [Fact]
    public void MechanismMeasuresDistanceAndPointsAndARunPastItsTimeLimitFails()
    {
        Load(1, 0);
        Tap("play");
        Car.comp.rigidbody.velocity = new Vector3(0f, 0f, 20f);
        Engine.Run(2f);
        StuntMechanism mechanism = ChallengeManager.comp.currentChallenge.stuntMechanism;
        // Moving at 20 on z for 2 s scores 40, the distance covered.
        Assert.Equal(40f, mechanism.score, 1);
        // Another 118 s makes a run of about 120 s, which fails and takes away control.
        Engine.Run(118f);
        Assert.Equal(RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED, RewardHandler.GetLastReward());
        Assert.False(Car.PlayerIsInControl);

        Load(2, 0);
        Tap("play");
        Car.comp.rigidbody.velocity = new Vector3(0f, 0f, 10f);
        Engine.Run(2f);
        // Stunt 2 scores 72 for 10 on z over the same 2 s.
        Assert.Equal(72f, ChallengeManager.comp.currentChallenge.stuntMechanism.score, 1);
    }

    [Fact]
    public void AFirstProMedalOpensTheNextStuntWhoseGroupTheStuntsPageShows()
    {
        StuntGroupsBar bar = null;
        // When the menu scene loads, the builder adds the bar and keeps it for the checks.
        Load(0, 3, -1, () =>
        {
            bar = Add<StuntGroupsBar>("Stunts Page");
        });
        // A 30.1 s run on challenge 3 wins the first pro medal.
        Drive(30f);
        Engine.Run(6f);
        Tap("back", "Won A Medal Popup");
        Tap("next");
        Tap("new stunt", "End Of Stunt Popup");
        Engine.Frame();
        // Leaving by NEW STUNT opens stunt 4, and the bar starts on group 1.
        Assert.True(StuntDataManager.IsStuntOpen(4));
        Assert.Equal(1, bar.selectedStuntGroup);

        List<int> selected = new List<int>();
        bar.onSelectedGroupChanged += group => selected.Add(group);
        // Group 3 stays hidden until Enable.
        Assert.False(Shown("group 3", "Stunts Page groups"));
        bar.Enable();
        Store.comp.OpenPermitsPopup(false);
        Engine.Frame();
        // With the permits popup open, tapping group 1 changes nothing.
        Tap("group 1", "Stunts Page groups");
        Tap("back", "Permits Popup");
        Tap("group 3", "Stunts Page groups");
        Tap("group 3", "Stunts Page groups");
        // Tapping group 3 twice reports a single change, to index 2.
        Assert.Equal(new List<int> { 2 }, selected);
        Assert.Equal(2, bar.selectedStuntGroup);
        Assert.Equal(Dravevia.UIColours.YELLOW, ((NuiButton)Control("Stunts Page groups", "group 3")).upColour);
        // A new bar on its own starts at group 0.
        Assert.Equal(0, new GameObject("Next").AddComponent<StuntGroupsBar>().selectedStuntGroup);
    }

    [Fact]
    public void AGoalRunShowsSuccessOnlyWhenTheGoalIsBeatenAndLeavingEndsTheGoal()
    {
        // Goal 1 is played.
        Load(0, 0, 1);
        Drive(70f);
        // A 70.1 s run fails the goal, so OPTIONS shows and CONTINUE does not.
        Assert.Equal(RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED, RewardHandler.GetLastReward());
        Engine.Run(2.1f);
        Assert.True(Shown("options"));
        Assert.False(Shown("next"));
        Tap("play again");
        Engine.Run(30f);
        Enter("Finish");
        // A 30.1 s run beats it, and the first active goal moves on to 2.
        Assert.Equal(RewardHandler.rewardFlags.R_BEATENSTANDARDGOAL, RewardHandler.GetLastReward());
        Assert.Equal(2, Goals.GetFirstActiveGoalNumber());
        Engine.Run(6f);
        Assert.True(Shown("next"));
        Assert.False(Shown("play again"));
        Tap("next");
        Assert.Equal(Scenes.menu, Engine.loadedLevelName);
        // Leaving by CONTINUE goes to the menu and ends goal play.
        Assert.False(Game.comp.IsPlayingGoal());
    }
}

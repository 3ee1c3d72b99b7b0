/*
 * Exercises the static progress model without the menu pages, using StartMenuScene and Restart to
 * check values across a simulated restart. Restart copies the saved PlayerPrefs into a fresh
 * folder and starts again there. The tests cover coin and dollar purchases, trophies and records
 * from finished runs, group unlocking and the quick play choice, goal order, car data, permit
 * lessons and permit counting.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests : World
{
    // As Game's Awake starts the menu scene: its Settings and Store, then the player's progress.
    static void StartMenuScene()
    {
        Engine.BuildScene(() =>
        {
            Add<Settings>("Settings");
            Add<Store>("Store");
        });
        PlayerProgress.LoadPlayerProgress();
    }

    void Restart()
    {
        // Only PlayerPrefs.json is carried over, so anything not saved there is gone after the
        // restart.
        string folder = Path.Combine(m_Folder, "restart");
        Directory.CreateDirectory(Path.Combine(folder, "files"));
        File.Copy(Path.Combine(m_Folder, "files", "PlayerPrefs.json"), Path.Combine(folder, "files", "PlayerPrefs.json"));
        Engine.Reset(folder);
        StartMenuScene();
    }

    [Fact]
    public void NewPlayersProgressAndSettingsSurviveARestart()
    {
        StartMenuScene();
        // A new player starts with 200 coins, 3 permits, the roadster chassis and touch controls.
        Assert.Equal(200, PlayerProgress.GetStigCoins());
        Assert.Equal(3, PlayerProgress.GetRacePermits());
        Assert.True(PlayerProgress.DoesPlayerOwnCarPart("ID_roadster"));
        Assert.Equal(Settings.ControlType.TouchButtons, Settings.comp.controlType);

        Settings.comp.controlType = Settings.ControlType.Accelerometer;
        Settings.comp.accelerometerSensitivity = 0.8f;
        PlayerProgress.SetNeedToSave(1);
        // Stunt 4 costs 150, so 200 coins become 50.
        Assert.True(Store.comp.BuyStuntForCoins(4, StuntDataManager.GetStuntCost(4)));
        // 46.5 seconds on stage 1 of stunt 0 beats the 47 silver mark but not the 42 gold mark.
        RewardHandler.ChallengeCompleted(0, 1, 46.5f);
        // 58 seconds beats goal 1, so goal 2 becomes the first active goal.
        RewardHandler.GoalCompleted(1, 58f);
        // Going from 3 permits to 1 counts 2 as used.
        PlayerProgress.SetRacePermits(1);
        PlayerProgress.SetAchievementWon(7);
        StuntRewards.SetNewlyOpenedStunt(5);

        Restart();
        Assert.Equal(Settings.ControlType.Accelerometer, Settings.comp.controlType);
        Assert.Equal(0.8f, Settings.comp.accelerometerSensitivity);
        Assert.Equal(50, PlayerProgress.GetStigCoins());
        Assert.Equal(1, PlayerProgress.GetHasPlayerBoughtStunt(4));
        bool bronze, silver, gold;
        StuntDataManager.QuickCheckForTrophies(0, 1, out bronze, out silver, out gold);
        Assert.True(silver && !gold);
        Assert.Equal("0:46.50", PlayerProgress.GetCurrentPersonalBestString(0, 1));
        Assert.Equal(2, Goals.GetFirstActiveGoalNumber());
        Assert.Equal(1, PlayerProgress.GetRacePermits());
        Assert.Equal(2, PlayerProgress.GetTotalRacePermitsUsed());
        Assert.Equal(1, PlayerProgress.GetAchievementWon(7));
        Assert.Equal(0, PlayerProgress.GetAchievementWon(8));
        Assert.True(StuntDataManager.IsStuntOpen(5));
        Assert.Equal(0, PlayerProgress.GetTodaysDayNum());
    }

    [Fact]
    public void DayNumberCountsDaysPlayedInARow()
    {
        StartMenuScene();
        // Whole days since DateTime's zero point, the same unit the saved last-play day is
        // compared in.
        int today = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
        // The saved Player string is comma-separated. Field 7 holds the day count and field 8 the
        // last day played.
        string[] player = PlayerPrefs.GetString("Player").Split(',');
        player[7] = "4";
        player[8] = (today - 1).ToString();
        PlayerPrefs.SetString("Player", string.Join(",", player));
        PlayerProgress.LoadPlayerProgress();
        // A last play yesterday with count 4 gives 5, and loading again the same day keeps 5. A
        // two-day gap resets the count to 0.
        Assert.Equal(5, PlayerProgress.GetTodaysDayNum());
        PlayerProgress.LoadPlayerProgress();
        Assert.Equal(5, PlayerProgress.GetTodaysDayNum());

        player[8] = (today - 2).ToString();
        PlayerPrefs.SetString("Player", string.Join(",", player));
        PlayerProgress.LoadPlayerProgress();
        Assert.Equal(0, PlayerProgress.GetTodaysDayNum());
    }

    [Fact]
    public void StuntsAreBoughtWithCoinsOrDollarsAndRefusedWhenTooDear()
    {
        StartMenuScene();
        // Stunt 0 starts bought. Opening everything makes stunt 12 playable without marking it
        // bought.
        Assert.Equal(1, PlayerProgress.GetHasPlayerBoughtStunt(0));
        Assert.Equal(0, PlayerProgress.GetHasPlayerBoughtStunt(4));
        PlayerProgress.SetEverythingOpen(1);
        Assert.True(StuntDataManager.IsStuntOpen(12));
        Assert.Equal(0, PlayerProgress.GetHasPlayerBoughtStunt(12));
        PlayerProgress.SetEverythingOpen(0);

        // From 200 coins, 150 for stunt 4 succeeds. 200 for stunt 5 is then refused, leaving 50.
        Assert.True(Store.comp.BuyStuntForCoins(4, 150));
        Assert.False(Store.comp.BuyStuntForCoins(5, 200));
        Assert.Equal(50, PlayerProgress.GetStigCoins());
        Assert.Equal(0, PlayerProgress.GetHasPlayerBoughtStunt(5));

        // Dollars work the same way: after paying 1 for stunt 8 one dollar remains, too few for
        // the 3 that stunt 11 costs.
        Assert.True(Store.comp.BuyStuntForDollars(8, 1));
        Assert.False(Store.comp.BuyStuntForDollars(11, 3));
        Assert.Equal(1, PlayerProgress.GetStigDollars());
        Assert.Equal(1, PlayerProgress.GetHasPlayerBoughtStunt(8));
        Assert.Equal(0, PlayerProgress.GetHasPlayerBoughtStunt(11));
    }

    static void AssertTrophyFlags(bool justBronze, bool justSilver, bool justGold, bool hadBronze, bool hadSilver)
    {
        // hadPreviouslyBeatenGold is always expected false, so callers pass only the first five
        // flags.
        Assert.Equal(new bool[] { justBronze, justSilver, justGold, hadBronze, hadSilver, false },
            new bool[] { StuntRewards.haveyoujustBeatenBronze, StuntRewards.haveyoujustBeatenSilver, StuntRewards.haveyoujustBeatenGold,
                StuntRewards.hadPreviouslyBeatenBronze, StuntRewards.hadPreviouslyBeatenSilver, StuntRewards.hadPreviouslyBeatenGold });
    }

    [Fact]
    public void FinishedRunsGiveTrophiesRecordsAndTheSpecialButton()
    {
        StartMenuScene();
        // Stunt 0 is timed; its rookie marks are 55, 47 and 42 seconds.
        RewardHandler.ChallengeCompleted(0, 1, 54f);
        // 54 seconds beats only bronze. A fresh trophy offers the next stage button.
        Assert.Equal(RewardHandler.rewardFlags.R_ROOKIEBRONZEBEATEN, RewardHandler.GetLastReward());
        AssertTrophyFlags(true, false, false, false, false);
        Assert.Equal(StuntRewards.SpecialButtonType.NEXTSTAGEBUTTON, StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen());

        RewardHandler.ChallengeCompleted(0, 1, 46f);
        // 46 seconds reaches silver, with bronze counted as held before.
        Assert.Equal(RewardHandler.rewardFlags.R_ROOKIESILVERBEATENBRONZEPREVIOUSLY, RewardHandler.GetLastReward());
        AssertTrophyFlags(false, true, false, true, false);

        RewardHandler.ChallengeCompleted(0, 1, 41f);
        // 41 seconds reaches gold with silver held before, and both the bronze and gold checks
        // then pass.
        Assert.Equal(RewardHandler.rewardFlags.R_ROOKIEGOLDBEATENSILVERPREVIOUSLY, RewardHandler.GetLastReward());
        AssertTrophyFlags(false, false, true, false, true);
        Assert.True(StuntDataManager.QuickCheckForBronzeTrophy(0, 1) && StuntDataManager.QuickCheckForGoldTrophy(0, 1));

        RewardHandler.ChallengeCompleted(0, 1, 41.5f);
        // 41.5 seconds is slower than the 41 best, so there is no reward and the garage button
        // shows. 40 seconds then sets a new record.
        Assert.Equal(RewardHandler.rewardFlags.R_NONE, RewardHandler.GetLastReward());
        Assert.Equal(StuntRewards.SpecialButtonType.GARAGEBUTTON, StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen());
        RewardHandler.ChallengeCompleted(0, 1, 40f);
        Assert.Equal(RewardHandler.rewardFlags.R_ROOKIEPERFRECORDBEAT, RewardHandler.GetLastReward());
        Assert.Equal("0:40.00", PlayerProgress.GetCurrentPersonalBestString(0, 1));

        // Stunt 2 scores points: novice bronze is 1000. A first finish under it sets the best only.
        RewardHandler.ChallengeCompleted(2, 0, 500f);
        // 500 is a first finish below bronze and gives no reward. 800 beats it and counts as a
        // record, still without bronze.
        Assert.Equal(RewardHandler.rewardFlags.R_NONE, RewardHandler.GetLastReward());
        RewardHandler.ChallengeCompleted(2, 0, 800f);
        Assert.Equal(RewardHandler.rewardFlags.R_NOVICEPERFRECORDBEAT, RewardHandler.GetLastReward());
        Assert.False(StuntDataManager.QuickCheckForBronzeTrophy(2, 0));
        Assert.Equal("800", PlayerProgress.GetCurrentPersonalBestString(2, 0));

        // Stunt 1 measures distance: pro gold is 110 metres.
        RewardHandler.ChallengeCompleted(1, 3, 115f);
        // 115 metres passes the 110 mark, but pro gold sets no trophy flag. It counts one pro
        // attempt.
        Assert.Equal(RewardHandler.rewardFlags.R_PROGOLDBEATENNOTROPHY, RewardHandler.GetLastReward());
        Assert.Equal(1, PlayerProgress.GetAttemptsAtPro(1));
        Assert.Equal(StuntRewards.SpecialButtonType.GARAGEBUTTON, StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen());
        StuntRewards.SetNewlyOpenedStunt(4);
        // A newly opened stunt turns the special button into the new stunt button, which points at
        // stunt 4.
        Assert.Equal(StuntRewards.SpecialButtonType.NEWSTUNTBUTTON, StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen());
        Assert.Equal(4, StuntRewards.GetDirectToNewlyOpenedStunt());

        RewardHandler.ChallengeFailed(1, 3);
        Assert.Equal(RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED, RewardHandler.GetLastReward());
        // A failure clears the newly opened stunt and keeps the earlier gold. It counts a second
        // pro attempt and records the stunt and its fail count.
        Assert.True(StuntRewards.waslastplayafail && StuntRewards.hadPreviouslyBeatenGold && !StuntRewards.haveyoujustBeatenGold);
        Assert.Equal(0, StuntRewards.GetNewlyOpenedStunt());
        Assert.Equal(StuntRewards.SpecialButtonType.GARAGEBUTTON, StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen());
        Assert.Equal(2, PlayerProgress.GetAttemptsAtPro(1));
        Assert.Equal(PlayerProgress.PreviousGameType.STUNT, PlayerProgress.m_previousgametype);
        Assert.Equal(1, PlayerProgress.m_laststuntplayed);
        Assert.Equal(1, PlayerProgress.m_laststuntfailcount);
    }

    [Fact]
    public void StuntGroupsOpenAndQuickPlayPicksFreshOrLowestTrophy()
    {
        StartMenuScene();
        Assert.Equal(4, StuntDataManager.GetTotalNumberOfStuntGroups());
        Assert.Equal(4, StuntDataManager.GetTotalNumberOfStuntsInGroup(3));
        Assert.Equal(3, StuntDataManager.GetGroupNumForStunt(13u));
        Assert.Equal(1, StuntDataManager.IsThisStuntInGroup(12, 4));
        // Scenario names map to stunt numbers, and stunt numbers map to scene names.
        Assert.Equal(7u, StuntDataManager.FindStuntNumberFromScenarioName("dashaway"));
        Assert.Equal("Stunt_DashAway", StuntDataManager.GetScene(7));
        Assert.Equal(StuntDataManager.StuntCostType.Dollars, StuntDataManager.GetStuntCostType(9));
        Assert.True(StuntDataManager.IsStuntOpen(3));
        Assert.False(StuntDataManager.IsStuntOpen(4));

        int stunt, stage;
        RewardHandler.ChallengeCompleted(0, 0, 59f);
        // 59 seconds on stage 0 of stunt 0 makes stage 1 the best quick play choice.
        StuntDataManager.GetBestQuickPlayStuntAndStage(out stunt, out stage);
        Assert.Equal(new int[] { 0, 1 }, new int[] { stunt, stage });

        // A pro trophy on every stunt of a group opens the next group.
        float[] proBronzes = { 44f, 75f, 2600f, 75f };
        for (uint i = 0; i < 4; i++)
        {
            // Challenge 3 is the pro stage, and each score passes that stunt's pro bronze mark.
            // Afterwards stunt 7 is open but stunt 8 is not.
            RewardHandler.ChallengeCompleted(i, 3, proBronzes[i]);
        }
        Assert.True(StuntDataManager.IsStuntOpen(7));
        Assert.False(StuntDataManager.IsStuntOpen(8));
        // The newly opened stunts count as four new items in group 1, but none is fresh until
        // bought. Once bought, stunt 4 becomes quick play's choice at stage 0. A failure keeps it
        // fresh, a completion does not, and the new items then fall to 3.
        Assert.Equal(4, PlayerProgress.FindNewItemsForGroup(1));
        Assert.False(StuntDataManager.IsThereAFreshStunt());
        Store.comp.BuyStuntForCoins(4, 150);
        Assert.True(StuntDataManager.IsThereAFreshStunt());
        StuntDataManager.GetBestQuickPlayStuntAndStage(out stunt, out stage);
        Assert.Equal(new int[] { 4, 0 }, new int[] { stunt, stage });
        Assert.Equal("Tok Whoppa", PlayerProgress.GetLabelForQuickPlayButton());
        RewardHandler.ChallengeFailed(4, 0);
        Assert.True(StuntDataManager.IsThereAFreshStunt());
        RewardHandler.ChallengeCompleted(4, 0, 10f);
        Assert.False(StuntDataManager.IsThereAFreshStunt());
        Assert.Equal(3, PlayerProgress.FindNewItemsForGroup(1));

        PlayerProgress.SetEverythingOpen(1);
        Assert.True(StuntDataManager.IsStuntOpen(15));
    }

    [Fact]
    public void GoalsBecomeActiveInTurnAndDataMatchesTheCollection()
    {
        StartMenuScene();
        // A new player has only goal 1 active; its title labels quick play, and both menu buttons
        // are locked.
        Assert.Equal(new int[] { 1 }, Goals.GetActiveGoals());
        Assert.Equal("Finish Tok Tok in under a minute", PlayerProgress.GetLabelForQuickPlayButton());
        bool stuntLocked, moreLocked;
        PlayerProgress.SetStuntandChallengeLocked(out stuntLocked, out moreLocked);
        Assert.True(stuntLocked && moreLocked);
        Assert.Equal(0, PlayerProgress.GetHasPlayerBeatenGoals(0));

        RewardHandler.GoalCompleted(1, 61f);
        // 61 seconds misses goal 1's one-minute limit and counts as a failure. With the GoalFailed
        // that follows, the fail count reaches 2.
        Assert.Equal(RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED, RewardHandler.GetLastReward());
        RewardHandler.GoalFailed(1);
        Assert.Equal(2, PlayerProgress.m_lastgoalfailcount);
        RewardHandler.GoalCompleted(1, 59f);
        Assert.Equal(RewardHandler.rewardFlags.R_BEATENSTANDARDGOAL, RewardHandler.GetLastReward());
        // 59 seconds beats goal 1, and it is stored as beaten at index 0.
        Assert.Equal(1, PlayerProgress.GetHasPlayerBeatenGoals(0));
        RewardHandler.GoalCompleted(2, 40f);
        Assert.Equal(3, Goals.GetFirstActiveGoalNumber());
        Assert.Equal(Stunt.Measure.points, Goals.GetMeasure(3));
        Assert.False(PlayerProgress.IsItAppropriateToShowUpgradeLesson());
        // 1000 points beats goal 3. The upgrade lesson becomes due and both menu buttons unlock.
        RewardHandler.GoalCompleted(3, 1000f);
        Assert.Equal(new int[] { 4 }, Goals.GetActiveGoals());
        Assert.True(PlayerProgress.IsItAppropriateToShowUpgradeLesson());
        PlayerProgress.SetStuntandChallengeLocked(out stuntLocked, out moreLocked);
        Assert.False(stuntLocked || moreLocked);
        PlayerProgress.SetEverythingOpen(1);
        // Opening everything makes goals 4, 8, 12, 16 and 19 active.
        Assert.Equal(new int[] { 4, 8, 12, 16, 19 }, Goals.GetActiveGoals());
        Assert.Equal("fastlap", Goals.GetGoalScenarioName(19));
        Assert.Equal(2, Goals.GetCarClass(19));

        bool noSmall, noMedium, noLarge;
        // DashAway in class 3 is allowed with small and medium chassis barred, and class 2 bars
        // none. An unknown scene is refused.
        Assert.True(StuntCarPartDataManager.IsChassisTypeAllowed("Stunt_DashAway", 3, out noSmall, out noMedium, out noLarge));
        Assert.Equal(new bool[] { true, true, false }, new bool[] { noSmall, noMedium, noLarge });
        Assert.True(StuntCarPartDataManager.IsChassisTypeAllowed("Stunt_DashAway", 2, out noSmall, out noMedium, out noLarge));
        Assert.False(noSmall || noMedium || noLarge);
        Assert.False(StuntCarPartDataManager.IsChassisTypeAllowed("Nowhere", 0, out noSmall, out noMedium, out noLarge));

        CollectionImageMap images = Add<CollectionImageMap>("Images");
        int parts = 0;
        for (int i = 0; i < 3; i++)
        {
            CarPartData.vehicleClasses vehicleClass = (CarPartData.vehicleClasses)i;
            for (int j = 0; j < CarPartData.FindNumCarPartsOfType(CarPartData.carpartType.T_Chassis, vehicleClass); j++, parts++)
            {
                // Each chassis image name in the first three classes contains its class name in
                // lower case, 27 chassis in all.
                Assert.Contains(vehicleClass.ToString(), images.GetImage(CarPartData.FindIDforCarPart(CarPartData.carpartType.T_Chassis, vehicleClass, j)).ToLower());
            }
        }
        Assert.Equal(27, parts);
        Assert.Equal("Tractor", CarPartData.FindNameStringforCarPart(CarPartData.carpartType.T_Chassis, CarPartData.vehicleClasses.utility, 8, 0));
    }

    [Fact]
    public void PermitLessonsStepInOrderAndRetriesTakePermits()
    {
        StartMenuScene();
        Func<bool>[] lessons =
        {
            PlayerProgress.ShouldWeShowFirstPermitsLesson, PlayerProgress.ShouldWeShowSecondPermitsLesson,
            PlayerProgress.ShouldWeShowThirdPermitsLesson, PlayerProgress.ShouldWeShowFourthPermitsLesson,
            PlayerProgress.ShouldWeShowFifthPermitsLesson, PlayerProgress.ShouldWeShowSixthPermitsLesson,
        };
        // Status k turns on lesson k only, and the extra pass with status 6 turns them all off.
        for (int status = 0; status <= lessons.Length; status++)
        {
            PlayerProgress.SetPermitLessonStatus((PlayerProgress.permitLessonStatusEnum)status);
            for (int lesson = 0; lesson < lessons.Length; lesson++)
            {
                Assert.Equal(lesson == status, lessons[lesson]());
            }
        }
        Assert.Equal(PlayerProgress.permitLessonStatusEnum.premitsAnnoucment3DoneNeedingAnnouncment4, (PlayerProgress.permitLessonStatusEnum)lessons.Length);

        // A stage needs a permit only after it has been completed, and never when everything is
        // open.
        Assert.False(PlayerProgress.IsPermitNeeded(0, 2));
        RewardHandler.ChallengeCompleted(0, 2, 50f);
        Assert.True(PlayerProgress.IsPermitNeeded(0, 2));
        PlayerProgress.SetEverythingOpen(1);
        Assert.False(PlayerProgress.IsPermitNeeded(0, 2));

        // Only decreases count as permits used: 3 to 0 uses 3, 0 to 5 uses none and 5 to 4 uses 1,
        // 4 in all.
        PlayerProgress.SetRacePermits(0);
        PlayerProgress.SetRacePermits(5);
        PlayerProgress.SetRacePermits(4);
        Assert.Equal(4, PlayerProgress.GetTotalRacePermitsUsed());
    }
}

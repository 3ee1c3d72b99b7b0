/*
 * Unlocks player achievements by pairing each AchievementEnums flag in PlayerProgress with a
 * condition: when the flag reads 0 and the condition holds, the code sets the flag, calls
 * OF.UnlockAchievement with the matching OpenfeintAchievementIDs value, and reports 100 for the
 * matching GC_ string to GameCenter.instance and GameCircleWrapper. The checks run from three
 * static entry points. One runs each frame during gameplay for speed and damage, one runs each
 * frame on the front end for the day number, and one runs after play, which Listen calls when a
 * StuntBroadcast reports Completed or Failed. MakeSureAchievementsUptoDate sends again every
 * achievement whose flag is already set, and changes no flag. The only state kept between calls is
 * the static m_CarSpeed cache and the speedcount timer; Start attaches the broadcast listener and
 * OnDestroy detaches it.
 */
using UnityEngine;

public class Achievements : CustomMonoBehaviour, IBroadcastListener
{
    //varibles
    protected static CarSpeed m_CarSpeed = null;
    /// <summary>
    /// Seconds, summed from Time.deltaTime, that the car has stayed strictly between 200 and 300
    /// km/h; any checked frame outside that band resets it to 0. Being static, it carries over
    /// between frames and is shared by every instance.
    /// </summary>
    private static float speedcount = 0;

    /// <summary>
    /// Each GC_ string is passed as the same ID to both GameCenter.instance.ReportAchievement and
    /// GameCircleWrapper.updateAchievementProgress, always with 100 as the progress value.
    /// </summary>
    private static string GC_ANY_TROPHY = "AnyTrophy_ID";
    private static string GC_PRO_TROPHY = "ProTrophy_ID";
    private static string GC_ACED_A_STUNT = "AcedAStunt_ID";
    private static string GC_SOME_SAY = "SomeSay_ID";
    private static string GC_TWO_TONNE_CLUB = "200Club_ID";
    private static string GC_REASONABLY_GOOD = "ReasonablyGood_ID";
    private static string GC_STIG_JNR = "StigJnr_ID";
    private static string GC_TOP_DOG = "TopDog_ID";
    private static string GC_TUBE_APPEAL = "TubeAppeal_ID";
    private static string GC_CULT_FOLLOWING = "CultFollowing_ID";
    private static string GC_MAINSTREAM = "MainStream_ID";
    private static string GC_PERMIT_PLAYER = "PermitPlayer_ID";
    private static string GC_PERMIT_POWER_PLAYER = "PermitPowerPlayer_ID";
    private static string GC_EPIC_FAIL = "EpicFail_ID";
    private static string GC_T28_DAYS_LATER = "28DaysLater_ID";
    private static string GC_T10_UP = "10Up_ID";
    private static string GC_T20_UP = "20Up_ID";
    private static string GC_T30_UP = "30Up_ID";
    private static string GC_ARE_YOU_THE_STIG = "AreYouTheStig_ID";
    private static string GC_T247 = "247_ID";

    /// <summary>
    /// Reacts only to broadcasts named "StuntBroadcast", the same name Start registers for.
    /// Completed and Failed both run the after-play checks, other content values do nothing, and
    /// false is returned in every case.
    /// </summary>
    bool IBroadcastListener.Listen(IBroadcast broadcast)
    {

        if (broadcast.name != "StuntBroadcast")
            return false;

        StuntBroadcast.Content content = (StuntBroadcast.Content)broadcast.content;

        if (content == StuntBroadcast.Content.Completed || content == StuntBroadcast.Content.Failed)
        {
            // The checks run inside the broadcast call itself, so they see StuntDataManager and
            // PlayerProgress as they are when the broadcast is sent.
            AchievementsUpdateAfterPlay();
        }
        return false;
    }

    //update all achievements
    public static void MakeSureAchievementsUptoDate()
    {
        // For each achievement whose PlayerProgress flag is nonzero, this repeats the unlock calls
        // that the detecting code makes, without reading any game state. Nothing records that a
        // report was already made, so every call sends all won achievements again.
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_200KPH) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.TWO_TONNE_CLUB);
            GameCenter.instance.ReportAchievement(GC_TWO_TONNE_CLUB, 100);
            GameCircleWrapper.updateAchievementProgress(GC_TWO_TONNE_CLUB, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_EPICFAIL) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.EPIC_FAIL);
            GameCenter.instance.ReportAchievement(GC_EPIC_FAIL, 100);
            GameCircleWrapper.updateAchievementProgress(GC_EPIC_FAIL, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_247) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T247);
            GameCenter.instance.ReportAchievement(GC_T247, 100);
            GameCircleWrapper.updateAchievementProgress(GC_T247, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GOLDONPRO1STATTEMPT) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.SOME_SAY);
            GameCenter.instance.ReportAchievement(GC_SOME_SAY, 100);
            GameCircleWrapper.updateAchievementProgress(GC_SOME_SAY, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GROUP1GOLD) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.REASONABLY_GOOD);
            GameCenter.instance.ReportAchievement(GC_REASONABLY_GOOD, 100);
            GameCircleWrapper.updateAchievementProgress(GC_REASONABLY_GOOD, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GROUP2GOLD) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.STIG_JNR);
            GameCenter.instance.ReportAchievement(GC_STIG_JNR, 100);
            GameCircleWrapper.updateAchievementProgress(GC_STIG_JNR, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GROUP3GOLD) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.TOP_DOG);
            GameCenter.instance.ReportAchievement(GC_TOP_DOG, 100);
            GameCircleWrapper.updateAchievementProgress(GC_TOP_DOG, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_USE100PERMITS) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.PERMIT_PLAYER);
            GameCenter.instance.ReportAchievement(GC_PERMIT_PLAYER, 100);
            GameCircleWrapper.updateAchievementProgress(GC_PERMIT_PLAYER, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_USE500PERMITS) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.PERMIT_POWER_PLAYER);
            GameCenter.instance.ReportAchievement(GC_PERMIT_POWER_PLAYER, 100);
            GameCircleWrapper.updateAchievementProgress(GC_PERMIT_POWER_PLAYER, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_ANYTROPHY) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.ANY_TROPHY);
            GameCenter.instance.ReportAchievement(GC_ANY_TROPHY, 100);
            GameCircleWrapper.updateAchievementProgress(GC_ANY_TROPHY, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_PROTROPHY) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.PRO_TROPHY);
            GameCenter.instance.ReportAchievement(GC_PRO_TROPHY, 100);
            GameCircleWrapper.updateAchievementProgress(GC_PRO_TROPHY, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_ACEDASTUNT) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.ACED_A_STUNT);
            GameCenter.instance.ReportAchievement(GC_ACED_A_STUNT, 100);
            GameCircleWrapper.updateAchievementProgress(GC_ACED_A_STUNT, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_TUBEAPPEAL) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.TUBE_APPEAL);
            GameCenter.instance.ReportAchievement(GC_TUBE_APPEAL, 100);
            GameCircleWrapper.updateAchievementProgress(GC_TUBE_APPEAL, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_CULTFOLLOWING) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.CULT_FOLLOWING);
            GameCenter.instance.ReportAchievement(GC_CULT_FOLLOWING, 100);
            GameCircleWrapper.updateAchievementProgress(GC_CULT_FOLLOWING, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_MAINSTREAM) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.MAINSTREAM);
            GameCenter.instance.ReportAchievement(GC_MAINSTREAM, 100);
            GameCircleWrapper.updateAchievementProgress(GC_MAINSTREAM, 100f);
        }

        // A_MOSTIMPROVED has no GC_ string, so only OF.UnlockAchievement is called for it, both
        // here and in AchievementsUpdateAfterPlay.
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_MOSTIMPROVED) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.MOST_IMPROVED);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_28DAYSLATER) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T28_DAYS_LATER);
            GameCenter.instance.ReportAchievement(GC_T28_DAYS_LATER, 100);
            GameCircleWrapper.updateAchievementProgress(GC_T28_DAYS_LATER, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_10UP) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T10_UP);
            GameCenter.instance.ReportAchievement(GC_T10_UP, 100);
            GameCircleWrapper.updateAchievementProgress(GC_T10_UP, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_20UP) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T20_UP);
            GameCenter.instance.ReportAchievement(GC_T20_UP, 100);
            GameCircleWrapper.updateAchievementProgress(GC_T20_UP, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_30UP) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T30_UP);
            GameCenter.instance.ReportAchievement(GC_T30_UP, 100);
            GameCircleWrapper.updateAchievementProgress(GC_T30_UP, 100f);
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_AREYOUTHESTIG) != 0)
        {
            OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.ARE_YOU_THE_STIG);
            GameCenter.instance.ReportAchievement(GC_ARE_YOU_THE_STIG, 100);
            GameCircleWrapper.updateAchievementProgress(GC_ARE_YOU_THE_STIG, 100f);
        }

    }

    //updates achievements every frame of gameplay what way up the race numbers etc
    public static void AchievementsUpdateEveryFrameOfGameplay()
    {
        // While the player is not in control, the method returns before touching speedcount, so
        // such frames pause a run in the speed band rather than reset it.
        if (Car.PlayerIsInControl == false)
            return;

        //accelerate beyond 200 kmp
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_200KPH) == 0)
        {
            // UnityEngine.Object's == counts a destroyed car component as null too, so it is
            // fetched again.
            if (m_CarSpeed == null)
                m_CarSpeed = Car.comp.carSpeed;

            // Only the component reference is cached; the speed itself is read fresh each frame.
            float speed = m_CarSpeed.kilometresPerHour;

            // Both bounds are strict, so exactly 200 km/h, or 300 km/h and above, counts as
            // outside the band and resets the timer. Example: at 250 km/h and 60 fps each frame
            // adds about 0.0167 s, so around the 61st consecutive frame speedcount passes 1 and
            // the achievement unlocks.
            if (speed > 200f && speed < 300)
            {
                speedcount += Time.deltaTime;
                if (speedcount > 1)
                {
                    // The flag is set first so that the outer check fails from the next frame on,
                    // and the unlock calls run only once.
                    PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_200KPH);
                    OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.TWO_TONNE_CLUB);
                    GameCenter.instance.ReportAchievement(GC_TWO_TONNE_CLUB, 100);
                    GameCircleWrapper.updateAchievementProgress(GC_TWO_TONNE_CLUB, 100f);
                }
            }
            else
                speedcount = 0;
        }

        //damage
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_EPICFAIL) == 0)
        {
            // Unlocks on the first checked frame where Car.comp.GetCarDamagePercentage() is 100 or
            // more. Unlike the speed check, there is no duration requirement.
            if (Car.comp.GetCarDamagePercentage() >= 100)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_EPICFAIL);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.EPIC_FAIL);
                GameCenter.instance.ReportAchievement(GC_EPIC_FAIL, 100);
                GameCircleWrapper.updateAchievementProgress(GC_EPIC_FAIL, 100f);
            }
        }
    }

    //updates achievements every frame on the front end, mainly for time checks
    public static void AchievementsUpdateEveryFrameFromFrontEnd()
    {
         // Runs every front-end frame but does work only until A_247 is set; the unlock fires on
         // the first frame on which PlayerProgress.GetTodaysDayNum() returns exactly 6.
         if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_247) == 0)
         {

             if (PlayerProgress.GetTodaysDayNum() == 6)
             {
                 PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_247);
                 OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T247);
                 GameCenter.instance.ReportAchievement(GC_T247, 100);
                 GameCircleWrapper.updateAchievementProgress(GC_T247, 100f);
             }
         }
    }

    /// <summary>
    /// Runs every after-play check in order, each guarded by its own flag so that achievements
    /// already won are skipped. Conditions are read at call time, so one call can unlock several
    /// achievements at once. The trailing trophy count is computed on every call, even when all the
    /// achievements that use it are already won.
    /// </summary>
    public static void AchievementsUpdateAfterPlay()
    {
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GOLDONPRO1STATTEMPT) == 0)
        {
            // Needs all three of the following: selectedChallenge equal to 3, an attempt count of
            // exactly 1 for the selected stunt, and a gold trophy for that stunt at index 3. A
            // second or later attempt never qualifies, even if it wins gold.
            if (Game.comp.selectedChallenge == 3)
            {
                int attempts = PlayerProgress.GetAttemptsAtPro((int)Game.comp.selectedStunt);
                if (attempts == 1)
                {
                    if (StuntDataManager.QuickCheckForGoldTrophy(Game.comp.selectedStunt, 3))
                    {
                        PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_GOLDONPRO1STATTEMPT);
                        OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.SOME_SAY);
                        GameCenter.instance.ReportAchievement(GC_SOME_SAY, 100);
                        GameCircleWrapper.updateAchievementProgress(GC_SOME_SAY, 100f);
                    }
                }
            }
        }

        //check if stunt is in group 1
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GROUP1GOLD) == 0)
        {
            // A group is complete when every stunt for which IsThisStuntInGroup returns 1 has gold
            // at indices 3, 2, 1 and 0. The else-if chain stops at the first missing gold, since
            // one miss is enough to clear check. If no stunt is in the group, check stays true and
            // the achievement unlocks. The loop does not break early, so every stunt is still
            // visited after a miss.
            bool check = true;
            for (uint stuntno = 0; stuntno < StuntDataManager.GetTotalNumberOfStunts(); ++stuntno)
            {
                if (StuntDataManager.IsThisStuntInGroup((int)stuntno, 1) == 1)
                {
                    if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 3))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 2))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 1))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 0))
                        check = false;
                }
            }

            // When check is false nothing is stored, so the whole scan runs again on the next
            // call.
            if (check)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_GROUP1GOLD);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.REASONABLY_GOOD);
                GameCenter.instance.ReportAchievement(GC_REASONABLY_GOOD, 100);
                GameCircleWrapper.updateAchievementProgress(GC_REASONABLY_GOOD, 100f);
            }
        }

        //check if stunt is in group 2
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GROUP2GOLD) == 0)
        {
            // Same rule as group 1, applied to stunts in group 2.
            bool check = true;
            for (uint stuntno = 0; stuntno < StuntDataManager.GetTotalNumberOfStunts(); ++stuntno)
            {
                if (StuntDataManager.IsThisStuntInGroup((int)stuntno, 2) == 1)
                {
                    if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 3))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 2))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 1))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 0))
                        check = false;
                }
            }

            if (check)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_GROUP2GOLD);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.STIG_JNR);
                GameCenter.instance.ReportAchievement(GC_STIG_JNR, 100);
                GameCircleWrapper.updateAchievementProgress(GC_STIG_JNR, 100f);
            }
        }

        //check if stunt is in group 3
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_GROUP3GOLD) == 0)
        {
            // Same rule as group 1, applied to stunts in group 3.
            bool check = true;
            for (uint stuntno = 0; stuntno < StuntDataManager.GetTotalNumberOfStunts(); ++stuntno)
            {
                if (StuntDataManager.IsThisStuntInGroup((int)stuntno, 3) == 1)
                {
                    if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 3))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 2))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 1))
                        check = false;
                    else if (!StuntDataManager.QuickCheckForGoldTrophy(stuntno, 0))
                        check = false;
                }
            }

            if (check)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_GROUP3GOLD);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.TOP_DOG);
                GameCenter.instance.ReportAchievement(GC_TOP_DOG, 100);
                GameCircleWrapper.updateAchievementProgress(GC_TOP_DOG, 100f);
            }
        }

        //permit race total check
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_USE100PERMITS) == 0)
        {

            // Uses the running total from GetTotalRacePermitsUsed. The 100 and 500 checks are
            // independent, so a total that jumps from 90 to 510 between calls unlocks both in the
            // same call.
            if (PlayerProgress.GetTotalRacePermitsUsed() >= 100)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_USE100PERMITS);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.PERMIT_PLAYER);
                GameCenter.instance.ReportAchievement(GC_PERMIT_PLAYER, 100);
                GameCircleWrapper.updateAchievementProgress(GC_PERMIT_PLAYER, 100f);
            }
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_USE500PERMITS) == 0)
        {

            if (PlayerProgress.GetTotalRacePermitsUsed() >= 500)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_USE500PERMITS);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.PERMIT_POWER_PLAYER);
                GameCenter.instance.ReportAchievement(GC_PERMIT_POWER_PLAYER, 100);
                GameCircleWrapper.updateAchievementProgress(GC_PERMIT_POWER_PLAYER, 100f);
            }
        }

        //any trophy check
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_ANYTROPHY) == 0)
        {
            // Scanning stops at the first stunt where QuickCheckForBronzeTrophy(stunt, 0) is true,
            // because the loop condition also requires check to be false. With zero stunts,
            // nothing unlocks.
            bool check = false;
            for (uint stuntno = 0; stuntno < StuntDataManager.GetTotalNumberOfStunts() && check == false; ++stuntno)
            {
                if (StuntDataManager.QuickCheckForBronzeTrophy(stuntno, 0))
                    check = true;
            }

            if (check)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_ANYTROPHY);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.ANY_TROPHY);
                GameCenter.instance.ReportAchievement(GC_ANY_TROPHY, 100);
                GameCircleWrapper.updateAchievementProgress(GC_ANY_TROPHY, 100f);
            }
        }

        //pro trophy check
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_PROTROPHY) == 0)
        {
            // Same early-exit scan, using index 3 in place of 0.
            bool check = false;
            for (uint stuntno = 0; stuntno < StuntDataManager.GetTotalNumberOfStunts() && check == false; ++stuntno)
            {
                if (StuntDataManager.QuickCheckForBronzeTrophy(stuntno, 3))
                    check = true;
            }

            if (check)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_PROTROPHY);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.PRO_TROPHY);
                GameCenter.instance.ReportAchievement(GC_PRO_TROPHY, 100);
                GameCircleWrapper.updateAchievementProgress(GC_PRO_TROPHY, 100f);
            }
        }

        //ace a stunt check
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_ACEDASTUNT) == 0)
        {
            // Needs all four gold checks, indices 0 to 3, on one single stunt; golds spread over
            // different stunts do not count. The && short-circuits, so later indices are skipped
            // once one fails.
            bool check = false;
            for (uint stuntno = 0; stuntno < StuntDataManager.GetTotalNumberOfStunts() && check == false; ++stuntno)
            {
                if (StuntDataManager.QuickCheckForGoldTrophy(stuntno, 0) && StuntDataManager.QuickCheckForGoldTrophy(stuntno, 1) && StuntDataManager.QuickCheckForGoldTrophy(stuntno, 2) && StuntDataManager.QuickCheckForGoldTrophy(stuntno, 3))
                    check = true;
            }

            if (check)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_ACEDASTUNT);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.ACED_A_STUNT);
                GameCenter.instance.ReportAchievement(GC_ACED_A_STUNT, 100);
                GameCircleWrapper.updateAchievementProgress(GC_ACED_A_STUNT, 100f);
            }
        }

        //views
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_TUBEAPPEAL) == 0)
        {
            // The viewer thresholds are 10,000, 100,000 and 1,000,000, each checked independently
            // against GetTotalViewerFigures. A total of 150,000 seen for the first time therefore
            // unlocks the first two together.
            if (PlayerProgress.GetTotalViewerFigures() >= 10000)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_TUBEAPPEAL);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.TUBE_APPEAL);
                GameCenter.instance.ReportAchievement(GC_TUBE_APPEAL, 100);
                GameCircleWrapper.updateAchievementProgress(GC_TUBE_APPEAL, 100f);
            }
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_CULTFOLLOWING) == 0)
        {
            if (PlayerProgress.GetTotalViewerFigures() >= 100000)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_CULTFOLLOWING);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.CULT_FOLLOWING);
                GameCenter.instance.ReportAchievement(GC_CULT_FOLLOWING, 100);
                GameCircleWrapper.updateAchievementProgress(GC_CULT_FOLLOWING, 100f);
            }
        }

        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_MAINSTREAM) == 0)
        {
            if (PlayerProgress.GetTotalViewerFigures() >= 1000000)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_MAINSTREAM);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.MAINSTREAM);
                GameCenter.instance.ReportAchievement(GC_MAINSTREAM, 100);
                GameCircleWrapper.updateAchievementProgress(GC_MAINSTREAM, 100f);
            }
        }

        //check leaderboards have been posted to
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_MOSTIMPROVED) == 0)
        {
            // Looks only at the currently selected stunt: three or more posts to either its
            // performance leaderboard or its viewer appeal leaderboard, as counted by
            // PlayerProgress, is enough.
            if (PlayerProgress.GetNumberofPerformanceLeaderboardPosts((int)Game.comp.selectedStunt) >= 3 || PlayerProgress.GetNumberofViewerAppealLeaderboardPosts((int)Game.comp.selectedStunt) >= 3)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_MOSTIMPROVED);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.MOST_IMPROVED);
            }
        }

        //stunt group 4 trophys
        uint stuntnumber = 12;
        // Counts stunts from index 12 up to GetTotalNumberOfStunts() - 1 for which
        // QuickCheckForBronzeTrophy(stunt, 3) is true; stunts 0 to 11 never count. With 20 stunts
        // the loop sees indices 12 to 19, so trophynumber is at most 8; with 12 or fewer stunts it
        // stays 0.
        int trophynumber = 0;
        for (; stuntnumber < StuntDataManager.GetTotalNumberOfStunts(); ++stuntnumber)
        {
            if (StuntDataManager.QuickCheckForBronzeTrophy(stuntnumber, 3))
                ++trophynumber;
        }

        //4 trophys
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_28DAYSLATER) == 0)
        {
            // The thresholds 4, 10, 20, 30 and 52 each unlock independently, so a count that
            // reaches 12 in one step unlocks the 4 and 10 achievements together.
            if (trophynumber >= 4)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_28DAYSLATER);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T28_DAYS_LATER);
                GameCenter.instance.ReportAchievement(GC_T28_DAYS_LATER, 100);
                GameCircleWrapper.updateAchievementProgress(GC_T28_DAYS_LATER, 100f);
            }
        }

        //10 trophys
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_10UP) == 0)
        {
            if (trophynumber >= 10)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_10UP);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T10_UP);
                GameCenter.instance.ReportAchievement(GC_T10_UP, 100);
                GameCircleWrapper.updateAchievementProgress(GC_T10_UP, 100f);
            }
        }

        //20 trophys
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_20UP) == 0)
        {
            if (trophynumber >= 20)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_20UP);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T20_UP);
                GameCenter.instance.ReportAchievement(GC_T20_UP, 100);
                GameCircleWrapper.updateAchievementProgress(GC_T20_UP, 100f);
            }
        }

        //30 trophys
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_30UP) == 0)
        {
            if (trophynumber >= 30)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_30UP);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.T30_UP);
                GameCenter.instance.ReportAchievement(GC_T30_UP, 100);
                GameCircleWrapper.updateAchievementProgress(GC_T30_UP, 100f);
            }
        }

        //all trophys
        if (PlayerProgress.GetAchievementWon((int)Achievements.AchievementEnums.A_AREYOUTHESTIG) == 0)
        {
            // Reaching 52 counted stunts needs at least 64 stunts in total, because counting
            // starts at index 12.
            if (trophynumber >= 52)
            {
                PlayerProgress.SetAchievementWon((int)Achievements.AchievementEnums.A_AREYOUTHESTIG);
                OF.UnlockAchievement((long)Achievements.OpenfeintAchievementIDs.ARE_YOU_THE_STIG);
                GameCenter.instance.ReportAchievement(GC_ARE_YOU_THE_STIG, 100);
                GameCircleWrapper.updateAchievementProgress(GC_ARE_YOU_THE_STIG, 100f);
            }
        }


    }



    //use this for initialization
    protected virtual void Start()
    {
        // The "StuntBroadcast" name here must match the name Listen checks; otherwise the
        // after-play checks never run from broadcasts.
        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] { "StuntBroadcast" });
        m_BroadcastListenerHelper.Attach();
    }

    protected virtual void OnDestroy()
    {
        // Detaches the helper attached in Start.
        m_BroadcastListenerHelper.Detach();
    }

    /// <summary>
    /// Each value is cast to int and passed to PlayerProgress.GetAchievementWon and
    /// SetAchievementWon, so renumbering makes an achievement read and write a different flag.
    /// </summary>
    public enum AchievementEnums
    {
        A_200KPH = 0,
        A_GOLDONPRO1STATTEMPT = 1,
        A_GROUP1GOLD = 2,
        A_GROUP2GOLD = 3,
        A_GROUP3GOLD = 4,
        A_USE100PERMITS = 5,
        A_USE500PERMITS = 6,
        A_ANYTROPHY = 7,
        A_PROTROPHY = 8,
        A_ACEDASTUNT = 9,
        A_TUBEAPPEAL = 10,
        A_CULTFOLLOWING = 11,
        A_MAINSTREAM = 12,
        A_EPICFAIL = 13, //13
        A_MOSTIMPROVED = 14,
        A_28DAYSLATER = 15,
        A_10UP = 16,
        A_20UP = 17,
        A_30UP = 18,
        A_AREYOUTHESTIG = 19,
        A_247 = 20
    };

    /// <summary>
    /// Each value is cast to long and passed to OF.UnlockAchievement as that achievement's ID;
    /// these values are not indexes into AchievementEnums.
    /// </summary>
    public enum OpenfeintAchievementIDs
    {
        ANY_TROPHY = 1353892,
        PRO_TROPHY = 1355162,
        ACED_A_STUNT = 1355172,
        SOME_SAY = 1355182,
        TWO_TONNE_CLUB = 1355192,
        REASONABLY_GOOD = 1355202,
        STIG_JNR = 1355212,
        TOP_DOG = 1355222,
        TUBE_APPEAL = 1355232,
        CULT_FOLLOWING = 1355242,
        MAINSTREAM = 1355252,
        PERMIT_PLAYER = 1355262,
        PERMIT_POWER_PLAYER = 1355272,
        EPIC_FAIL = 1384492,
        MOST_IMPROVED = 1384502,
        T28_DAYS_LATER = 1385232,
        T10_UP = 1385242,
        T20_UP = 1385252,
        T30_UP = 1385262,
        ARE_YOU_THE_STIG = 1385272,
        T247 = 1385302
    };

};

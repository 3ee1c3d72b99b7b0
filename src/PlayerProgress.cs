/*
 * Holds the player's progress in static fields and moves it to and from PlayerPrefs as
 * comma-separated strings. LoadPlayerProgress must run before the getters are used: it fills a new
 * player's defaults, overwrites them with any saved values, advances the day streak and writes
 * back. Each setter changes a field and saves its group at once through SetNeedToSave. Callers
 * that write the fields directly must save for themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs. SetNeedToSave writes at once the parts its flags
/// mark: 1 the purse, permits, lessons, achievements and settings, 2 the stunts, 4 the goals and
/// car parts. Stunt values are kept per stunt and challenge at stunt * 4 + challenge.
/// </summary>
public static class PlayerProgress
{
    public enum PreviousGameType
    {
        NONE,
        STUNT,
        GOAL
    }

    /// <summary>
    /// Lessons 1, 3 and 5 announce permits when they run out; lessons 2, 4 and 6 follow each of
    /// them up.
    /// </summary>
    public enum permitLessonStatusEnum
    {
        /// <summary>
        /// Saved by number at index 9 of the Player string, so reordering or inserting members
        /// changes what older saves load as.
        /// </summary>
        premitsNeedingAnnouncment1,
        premitsAnnoucment1Shown,
        premitsAnnoucment1DoneNeedingAnnouncment2,
        premitsAnnoucment2Shown,
        premitsAnnoucment2DoneNeedingAnnouncment3,
        premitsAnnoucment3Shown,
        premitsAnnoucment3DoneNeedingAnnouncment4
    }

    const int NewPlayerCoins = 200;
    const int NewPlayerDollars = 2;
    const int NewPlayerPermits = 3;
    const string NewPlayerCarPart = "ID_roadster";
    /// <summary>
    /// Index into m_goalsbeaten; once that goal is beaten, the stunt lock lifts and the upgrade
    /// lesson may show.
    /// </summary>
    const int LastBeginnerGoal = 3;

    // The session's last game played and rewards to show, not saved.
    public static PreviousGameType m_previousgametype;
    public static int m_laststuntplayed, m_laststuntfailcount, m_lastgoalplayed, m_lastgoalfailcount;
    public static bool newxplevelJustReached;
    public static int LastViewerRewardGiven;

    /// <summary>
    /// Writing these directly does not save; a later SetNeedToSave with the matching flag is
    /// needed.
    /// </summary>
    internal static int m_coins, m_dollars, m_permits, m_permitsused, m_everythingopen, m_achievements, m_viewerfigures, m_daynum, m_lastday;
    internal static permitLessonStatusEnum m_permitlesson;
    internal static Settings.ControlType m_controltype;
    internal static float m_accelerometersensitivity;
    internal static int[] m_bought, m_opened, m_proattempts, m_performanceposts, m_viewerappealposts, m_trophies, m_goalsbeaten;
    internal static float[] m_bests;
    internal static Dictionary<string, int> m_carparts;

    /// <summary>
    /// A new player's values, not yet saved.
    /// </summary>
    public static void InitialisePlayerProgress()
    {
        // Arrays are sized from the stunt count at call time; a save loaded afterwards replaces
        // them.
        int stunts = StuntDataManager.GetTotalNumberOfStunts();
        m_previousgametype = PreviousGameType.NONE;
        // -1 means no stunt, goal or viewer reward has been recorded this session.
        m_laststuntplayed = m_lastgoalplayed = LastViewerRewardGiven = -1;
        m_laststuntfailcount = m_lastgoalfailcount = 0;
        newxplevelJustReached = false;
        m_coins = NewPlayerCoins;
        m_dollars = NewPlayerDollars;
        m_permits = NewPlayerPermits;
        m_permitsused = m_everythingopen = m_achievements = m_viewerfigures = m_daynum = 0;
        // A new player's streak starts today, so the day check in LoadPlayerProgress leaves
        // m_daynum at 0.
        m_lastday = Today();
        m_permitlesson = permitLessonStatusEnum.premitsNeedingAnnouncment1;
        m_controltype = Settings.ControlType.TouchButtons;
        m_accelerometersensitivity = 0.5f;
        m_bought = new int[stunts];
        m_opened = new int[stunts];
        m_proattempts = new int[stunts];
        m_performanceposts = new int[stunts];
        m_viewerappealposts = new int[stunts];
        // One slot per stunt and challenge pair, at stunt * NumChallenges + challenge.
        m_trophies = new int[stunts * StuntDataManager.NumChallenges];
        m_bests = new float[stunts * StuntDataManager.NumChallenges];
        // One slot for each goal number from 0 to the highest, so goal numbers index it directly.
        m_goalsbeaten = new int[Goals.GetHighestGoalNumber() + 1];
        m_carparts = new Dictionary<string, int>();
        // The starter part at level 0; a save replaces the whole dictionary, so the part stays
        // owned only if the save lists it.
        m_carparts[NewPlayerCarPart] = 0;
    }

    /// <summary>
    /// Loads the saved progress, or starts and saves a new player's. The day number counts the
    /// days played in a row, from 0.
    /// </summary>
    public static void LoadPlayerProgress()
    {
        // Defaults come first, so the session fields and anything the save lacks still start from
        // known values.
        InitialisePlayerProgress();
        bool saved = PlayerPrefs.HasKey("Player");
        if (saved)
        {
            // Eleven numbers, in the order SetNeedToSave writes them; a shorter saved string
            // throws IndexOutOfRangeException here.
            int[] player = Ints("Player");
            m_coins = player[0];
            m_dollars = player[1];
            m_permits = player[2];
            m_permitsused = player[3];
            m_everythingopen = player[4];
            m_achievements = player[5];
            m_viewerfigures = player[6];
            m_daynum = player[7];
            m_lastday = player[8];
            m_permitlesson = (permitLessonStatusEnum)player[9];
            m_controltype = (Settings.ControlType)player[10];
            // PlayerPrefs.GetFloat returns 0 if Sensitivity was never written.
            m_accelerometersensitivity = PlayerPrefs.GetFloat("Sensitivity");
            // These replace the new arrays whole, so their lengths come from the save, not from
            // the current stunt count.
            m_bought = Ints("Bought");
            m_opened = Ints("Opened");
            m_proattempts = Ints("ProAttempts");
            m_performanceposts = Ints("PerformancePosts");
            m_viewerappealposts = Ints("ViewerAppealPosts");
            m_trophies = Ints("Trophies");
            m_bests = Array.ConvertAll(Values("Bests"), s => float.Parse(s, CultureInfo.InvariantCulture));
            m_goalsbeaten = Ints("GoalsBeaten");
            // Drops the starter part so that the saved list is the whole set owned.
            m_carparts.Clear();
            foreach (string part in Values("CarParts"))
            {
                // Each entry is id:level, as SetNeedToSave writes it, for example ID_roadster:0.
                string[] idAndLevel = part.Split(':');
                m_carparts[idAndLevel[0]] = int.Parse(idAndLevel[1]);
            }
        }
        int today = Today();
        if (today != m_lastday)
        {
            // The next day extends the streak, and any other change resets it: with last day 500
            // and day number 3, today 501 gives 4 and today 503 gives 0. A clock set back also
            // resets to 0.
            m_daynum = (today == m_lastday + 1) ? m_daynum + 1 : 0;
            m_lastday = today;
        }
        Dev.Log("PlayerProgress: {0} player", saved ? "saved" : "new");
        // A saved player rewrites only the flag-1 group, which holds the updated day; a new player
        // writes every group, since 0xffff sets all flags.
        SetNeedToSave(saved ? 1 : 0xffff);
    }

    public static void SetNeedToSave(int flags)
    {
        if ((flags & 1) != 0)
        {
            // LoadPlayerProgress reads these by index in this order, so a new field belongs at the
            // end of both.
            PlayerPrefs.SetString("Player", string.Join(",", new int[] { m_coins, m_dollars, m_permits, m_permitsused,
                m_everythingopen, m_achievements, m_viewerfigures, m_daynum, m_lastday, (int)m_permitlesson, (int)m_controltype }));
            PlayerPrefs.SetFloat("Sensitivity", m_accelerometersensitivity);
        }
        if ((flags & 2) != 0)
        {
            PlayerPrefs.SetString("Bought", string.Join(",", m_bought));
            PlayerPrefs.SetString("Opened", string.Join(",", m_opened));
            PlayerPrefs.SetString("ProAttempts", string.Join(",", m_proattempts));
            PlayerPrefs.SetString("PerformancePosts", string.Join(",", m_performanceposts));
            PlayerPrefs.SetString("ViewerAppealPosts", string.Join(",", m_viewerappealposts));
            PlayerPrefs.SetString("Trophies", string.Join(",", m_trophies));
            // R with the invariant culture writes each float so it parses back exactly, whatever
            // the device locale.
            PlayerPrefs.SetString("Bests", string.Join(",", Array.ConvertAll(m_bests, v => v.ToString("R", CultureInfo.InvariantCulture))));
        }
        if ((flags & 4) != 0)
        {
            PlayerPrefs.SetString("GoalsBeaten", string.Join(",", m_goalsbeaten));
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, int> part in m_carparts)
            {
                // An id containing ':' or ',' would not split back the same way on load, so ids
                // must avoid both.
                parts.Add(part.Key + ":" + part.Value);
            }
            PlayerPrefs.SetString("CarParts", string.Join(",", parts));
        }
    }

    static string[] Values(string key)
    {
        // RemoveEmptyEntries turns a missing key, which GetString reads as empty, into an empty
        // array, for example when no car parts are saved.
        return PlayerPrefs.GetString(key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }

    static int[] Ints(string key)
    {
        return Array.ConvertAll(Values(key), int.Parse);
    }

    static int Today()
    {
        // Counts whole local days since DateTime's zero point, so consecutive days differ by
        // exactly 1.
        return (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
    }

    public static int GetTodaysDayNum()
    {
        return m_daynum;
    }

    public static int GetStigCoins()
    {
        return m_coins;
    }

    public static int GetStigDollars()
    {
        return m_dollars;
    }

    public static int GetRacePermits()
    {
        return m_permits;
    }

    /// <summary>
    /// Permits taken away count as used.
    /// </summary>
    public static void SetRacePermits(int permits)
    {
        // Only decreases count: going from 5 to 3 adds 2 to used, and raising permits adds
        // nothing.
        if (permits < m_permits)
        {
            m_permitsused += m_permits - permits;
        }
        m_permits = permits;
        SetNeedToSave(1);
    }

    public static int GetTotalRacePermitsUsed()
    {
        return m_permitsused;
    }

    /// <summary>
    /// A first win of a challenge is free; playing a challenge already won takes a permit, unless
    /// everything is open.
    /// </summary>
    public static bool IsPermitNeeded(uint stunt, uint challenge)
    {
        // True only while m_everythingopen is 0 and StuntDataManager finds a bronze trophy for the
        // challenge.
        return m_everythingopen == 0 && StuntDataManager.QuickCheckForBronzeTrophy(stunt, challenge);
    }

    public static int GetEverythingOpen()
    {
        return m_everythingopen;
    }

    public static void SetEverythingOpen(int open)
    {
        m_everythingopen = open;
        SetNeedToSave(1);
    }

    /// <summary>
    /// 1 when the stunt is bought, or free and opened by progress.
    /// </summary>
    public static int GetHasPlayerBoughtStunt(uint stunt)
    {
        // A free stunt is the player's once progress opens it; opened only by everything being
        // open, it shows as FREE.
        bool free = StuntDataManager.GetStuntCostType((int)stunt) == StuntDataManager.StuntCostType.Free;
        // Group 0 stunts count as opened without asking IsStuntOpenedByProgress.
        bool openedByProgress = StuntDataManager.GetGroupNumForStunt(stunt) == 0 || StuntDataManager.IsStuntOpenedByProgress((int)stunt);
        // A recorded purchase wins regardless of cost type or opening.
        return (m_bought[stunt] != 0 || (free && openedByProgress)) ? 1 : 0;
    }

    public static int GetAttemptsAtPro(int stunt)
    {
        return m_proattempts[stunt];
    }

    public static int GetNumberofPerformanceLeaderboardPosts(int stunt)
    {
        return m_performanceposts[stunt];
    }

    public static int GetNumberofViewerAppealLeaderboardPosts(int stunt)
    {
        return m_viewerappealposts[stunt];
    }

    public static int GetTotalViewerFigures()
    {
        return m_viewerfigures;
    }

    public static int GetAchievementWon(int achievement)
    {
        // Achievements are bits of one int, so achievement 3 is bit value 8. Only 0 to 31 fit,
        // because C# masks the shift count, so 33 reads bit 1.
        return (m_achievements >> achievement) & 1;
    }

    public static void SetAchievementWon(int achievement)
    {
        // Bits are only ever set here; nothing in this class clears one.
        m_achievements |= 1 << achievement;
        SetNeedToSave(1);
    }

    /// <summary>
    /// 1 when the player has beaten more goals than the number given.
    /// </summary>
    public static int GetHasPlayerBeatenGoals(int count)
    {
        // Sums the entries: with entries 1, 1, 1 and 0 the sum is 3, so count 2 gives 1 and count
        // 3 gives 0.
        int beaten = 0;
        foreach (int goal in m_goalsbeaten)
        {
            beaten += goal;
        }
        return (beaten > count) ? 1 : 0;
    }

    /// <summary>
    /// The group's fresh stunts.
    /// </summary>
    public static int FindNewItemsForGroup(int group)
    {
        int items = 0;
        // Uses the length of m_bought as the stunt count.
        for (int stunt = 0; stunt < m_bought.Length; stunt++)
        {
            if (StuntDataManager.GetGroupNumForStunt(stunt) == group && StuntDataManager.IsFresh(stunt))
            {
                items++;
            }
        }
        return items;
    }

    /// <summary>
    /// The stunts and more buttons stay locked until the beginner goals are beaten.
    /// </summary>
    public static void SetStuntandChallengeLocked(out bool stuntButtonLocked, out bool moreButtonLocked)
    {
        // Both flags always get the same value, and any nonzero m_everythingopen unlocks both
        // regardless of goals.
        stuntButtonLocked = moreButtonLocked = (m_everythingopen == 0 && m_goalsbeaten[LastBeginnerGoal] == 0);
    }

    /// <summary>
    /// What quick play starts, chosen as QuickPlay does: the first active goal unless a fresh stunt
    /// is ready (goal 19 wins even then), else the best quick-play stunt.
    /// </summary>
    public static string GetLabelForQuickPlayButton()
    {
        int goal = Goals.GetFirstActiveGoalNumber();
        // Goal 19 wins even over a fresh stunt; with no active goal (-1), the stunt branch runs.
        if (goal != -1 && (goal == 19 || !StuntDataManager.IsThereAFreshStunt()))
        {
            return Goals.GetGoalTitleString(goal);
        }
        int stunt, stage;
        StuntDataManager.GetBestQuickPlayStuntAndStage(out stunt, out stage);
        return StuntDataManager.GetStuntName(stunt);
    }

    public static string GetCurrentPersonalBestString(uint stunt, uint challenge)
    {
        float best = m_bests[stunt * StuntDataManager.NumChallenges + challenge];
        switch (StuntDataManager.GetStuntMeasure((int)stunt))
        {
            case Stunt.Measure.time:
                // Minutes and seconds: 75.5 gives 1:15.50.
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00.00}", (int)best / 60, best % 60);
            case Stunt.Measure.distance:
                // 12.34 gives 12.3m; other measures round to a whole number.
                return string.Format(CultureInfo.InvariantCulture, "{0:0.0}m", best);
            default:
                return string.Format(CultureInfo.InvariantCulture, "{0:0}", best);
        }
    }

    public static bool DoesPlayerOwnCarPart(string id)
    {
        return m_carparts.ContainsKey(id);
    }

    public static int AtWhatLevelDoesPlayerOwnCarPart(string id)
    {
        // Throws KeyNotFoundException for a part not owned, so check DoesPlayerOwnCarPart first.
        return m_carparts[id];
    }

    /// <summary>
    /// Once the beginner goals are beaten, until the player upgrades a car part.
    /// </summary>
    public static bool IsItAppropriateToShowUpgradeLesson()
    {
        foreach (int level in m_carparts.Values)
        {
            // Any part above level 0 counts as upgraded and ends the lesson for good.
            if (level > 0)
            {
                return false;
            }
        }
        // Everything being open also holds the lesson back.
        return m_everythingopen == 0 && m_goalsbeaten[LastBeginnerGoal] != 0;
    }

    public static void SetPermitLessonStatus(permitLessonStatusEnum status)
    {
        m_permitlesson = status;
        SetNeedToSave(1);
    }

    public static bool ShouldWeShowFirstPermitsLesson()
    {
        // Each check matches one stage exactly, so SetPermitLessonStatus moving the stage forward
        // retires the lesson before it.
        return m_permitlesson == permitLessonStatusEnum.premitsNeedingAnnouncment1;
    }

    public static bool ShouldWeShowSecondPermitsLesson()
    {
        return m_permitlesson == permitLessonStatusEnum.premitsAnnoucment1Shown;
    }

    public static bool ShouldWeShowThirdPermitsLesson()
    {
        return m_permitlesson == permitLessonStatusEnum.premitsAnnoucment1DoneNeedingAnnouncment2;
    }

    public static bool ShouldWeShowFourthPermitsLesson()
    {
        return m_permitlesson == permitLessonStatusEnum.premitsAnnoucment2Shown;
    }

    public static bool ShouldWeShowFifthPermitsLesson()
    {
        return m_permitlesson == permitLessonStatusEnum.premitsAnnoucment2DoneNeedingAnnouncment3;
    }

    public static bool ShouldWeShowSixthPermitsLesson()
    {
        // The last stage, premitsAnnoucment3DoneNeedingAnnouncment4, matches none of the six
        // checks.
        return m_permitlesson == permitLessonStatusEnum.premitsAnnoucment3Shown;
    }
}

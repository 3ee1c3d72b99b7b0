using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The stunts, from the "stunts" resource. Stunts 4n to 4n+3 make group n; each stunt has four
/// challenges (0 novice, 1 rookie, 2 expert, 3 pro) with a bronze, silver and gold mark.
/// </summary>
public static class StuntDataManager
{
    public enum StuntCostType
    {
        Free,
        Coins,
        Dollars
    }

    internal const int NumChallenges = 4;
    const int StuntsPerGroup = 4;

    static string[][] m_Stunts = null;

    static string[][] stunts
    {
        get
        {
            if (m_Stunts == null)
            {
                m_Stunts = LoadTable("stunts");
            }
            return m_Stunts;
        }
    }

    /// <summary>
    /// The rows of a tab-separated resource, without its comment and blank lines.
    /// </summary>
    internal static string[][] LoadTable(string name)
    {
        TextAsset file = Resources.Load(name, typeof(TextAsset)) as TextAsset;
        List<string[]> rows = new List<string[]>();
        foreach (string line in Dravevia.TextUtils.Lines(file.text))
        {
            if (line.Length > 0 && !line.StartsWith("//"))
            {
                rows.Add(line.Split('\t'));
            }
        }
        return rows.ToArray();
    }

    public static int GetTotalNumberOfStunts()
    {
        return stunts.Length;
    }

    public static int GetTotalNumberOfStuntGroups()
    {
        return (stunts.Length + StuntsPerGroup - 1) / StuntsPerGroup;
    }

    public static int GetTotalNumberOfStuntsInGroup(int group)
    {
        return Math.Min(StuntsPerGroup, stunts.Length - group * StuntsPerGroup);
    }

    public static int GetGroupNumForStunt(int stunt)
    {
        return stunt / StuntsPerGroup;
    }

    public static int GetGroupNumForStunt(uint stunt)
    {
        return GetGroupNumForStunt((int)stunt);
    }

    /// <summary>
    /// 1 when the stunt is in the group, counting groups from 1.
    /// </summary>
    public static int IsThisStuntInGroup(int stunt, int group)
    {
        return (GetGroupNumForStunt(stunt) + 1 == group) ? 1 : 0;
    }

    public static uint FindStuntNumberFromScenarioName(string scenarioName)
    {
        return (uint)Array.FindIndex(stunts, row => row[0] == scenarioName);
    }

    public static string GetStuntName(int stunt)
    {
        return stunts[stunt][1];
    }

    public static string GetStuntDescription(int stunt)
    {
        return stunts[stunt][2];
    }

    public static string GetScene(int stunt)
    {
        return stunts[stunt][3];
    }

    public static StuntCostType GetStuntCostType(int stunt)
    {
        return (StuntCostType)Enum.Parse(typeof(StuntCostType), stunts[stunt][4]);
    }

    public static int GetStuntCost(int stunt)
    {
        return int.Parse(stunts[stunt][5]);
    }

    public static Stunt.Measure GetStuntMeasure(int stunt)
    {
        return (Stunt.Measure)Enum.Parse(typeof(Stunt.Measure), stunts[stunt][6]);
    }

    /// <summary>
    /// The mark of a challenge for a trophy: 0 bronze, 1 silver, 2 gold.
    /// </summary>
    internal static float GetMark(uint stunt, uint challenge, int trophy)
    {
        return float.Parse(stunts[stunt][7 + challenge].Split(',')[trophy], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The chassis sizes a challenge forbids, as letters S, M and L.
    /// </summary>
    internal static string GetForbiddenChassis(int stunt, int challenge)
    {
        return stunts[stunt][11].Split(',')[challenge];
    }

    /// <summary>
    /// Whether a score reaches a mark or beats a best: a time must be as low, other measures as
    /// high.
    /// </summary>
    internal static bool IsAsGood(int stunt, float score, float mark)
    {
        return (GetStuntMeasure(stunt) == Stunt.Measure.time) ? (score <= mark) : (score >= mark);
    }

    /// <summary>
    /// The trophy held on a challenge: 0 none, 1 bronze, 2 silver, 3 gold.
    /// </summary>
    internal static int GetTrophy(uint stunt, uint challenge)
    {
        return PlayerProgress.m_trophies[stunt * NumChallenges + challenge];
    }

    public static void QuickCheckForTrophies(uint stunt, uint challenge, out bool bronze, out bool silver, out bool gold)
    {
        int trophy = GetTrophy(stunt, challenge);
        bronze = trophy >= 1;
        silver = trophy >= 2;
        gold = trophy >= 3;
    }

    public static bool QuickCheckForBronzeTrophy(uint stunt, uint challenge)
    {
        return GetTrophy(stunt, challenge) >= 1;
    }

    public static bool QuickCheckForGoldTrophy(uint stunt, uint challenge)
    {
        return GetTrophy(stunt, challenge) == 3;
    }

    /// <summary>
    /// Opened by progress: by a first pro medal's unlock, or by a pro trophy on every stunt of the
    /// group before.
    /// </summary>
    internal static bool IsStuntOpenedByProgress(int stunt)
    {
        if (PlayerProgress.m_opened[stunt] != 0)
        {
            return true;
        }
        int group = GetGroupNumForStunt(stunt);
        if (group == 0)
        {
            return false;
        }
        for (int i = (group - 1) * StuntsPerGroup; i < group * StuntsPerGroup; i++)
        {
            if (!QuickCheckForBronzeTrophy((uint)i, NumChallenges - 1))
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsStuntOpen(uint stunt)
    {
        return PlayerProgress.GetEverythingOpen() == 1 || GetGroupNumForStunt(stunt) == 0 || IsStuntOpenedByProgress((int)stunt);
    }

    /// <summary>
    /// Fresh: opened by progress and not yet finished on any challenge.
    /// </summary>
    internal static bool IsFresh(int stunt)
    {
        if (!IsStuntOpenedByProgress(stunt))
        {
            return false;
        }
        for (int i = 0; i < NumChallenges; i++)
        {
            if (PlayerProgress.m_bests[stunt * NumChallenges + i] != 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when a fresh stunt is ready to play.
    /// </summary>
    public static bool IsThereAFreshStunt()
    {
        for (int i = 0; i < stunts.Length; i++)
        {
            if (IsFresh(i) && PlayerProgress.GetHasPlayerBoughtStunt((uint)i) != 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Of the open stunts the player can play: a fresh one, else the first challenge holding the
    /// lowest trophy.
    /// </summary>
    public static void GetBestQuickPlayStuntAndStage(out int stunt, out int stage)
    {
        stunt = 0;
        stage = 0;
        int lowest = 4;
        for (int i = 0; i < stunts.Length; i++)
        {
            if (IsStuntOpen((uint)i) && PlayerProgress.GetHasPlayerBoughtStunt((uint)i) != 0)
            {
                if (IsFresh(i))
                {
                    stunt = i;
                    stage = 0;
                    return;
                }
                for (int challenge = 0; challenge < NumChallenges; challenge++)
                {
                    int trophy = GetTrophy((uint)i, (uint)challenge);
                    if (trophy < lowest)
                    {
                        lowest = trophy;
                        stunt = i;
                        stage = challenge;
                    }
                }
            }
        }
    }
}

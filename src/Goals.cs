using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The goals, from the "goals" resource: a score to reach on a stunt's challenge with a class of
/// car. A goal is active while the player has not beaten it, has beaten the goal it follows (if
/// any), and the goal's stunt is open; active goals come in the order of the data.
/// </summary>
public static class Goals
{
    static string[][] m_Goals = null;

    static string[][] goals
    {
        get
        {
            if (m_Goals == null)
            {
                m_Goals = StuntDataManager.LoadTable("goals");
            }
            return m_Goals;
        }
    }

    static string[] Find(int goal)
    {
        return Array.Find(goals, row => int.Parse(row[0]) == goal);
    }

    /// <summary>
    /// The highest goal number, so progress can keep a flag for each.
    /// </summary>
    internal static int GetHighestGoalNumber()
    {
        int highest = 0;
        foreach (string[] row in goals)
        {
            highest = Math.Max(highest, int.Parse(row[0]));
        }
        return highest;
    }

    static bool IsActive(string[] row)
    {
        int follows = int.Parse(row[1]);
        return PlayerProgress.m_goalsbeaten[int.Parse(row[0])] == 0
            && (follows == 0 || PlayerProgress.m_goalsbeaten[follows] != 0)
            && StuntDataManager.IsStuntOpen(StuntDataManager.FindStuntNumberFromScenarioName(row[3]));
    }

    public static int[] GetActiveGoals()
    {
        List<int> active = new List<int>();
        foreach (string[] row in goals)
        {
            if (IsActive(row))
            {
                active.Add(int.Parse(row[0]));
            }
        }
        return active.ToArray();
    }

    /// <summary>
    /// -1 when no goal is active.
    /// </summary>
    public static int GetFirstActiveGoalNumber()
    {
        int[] active = GetActiveGoals();
        return (active.Length > 0) ? active[0] : -1;
    }

    public static string GetGoalTitleString(int goal)
    {
        return Find(goal)[2];
    }

    public static string GetGoalScenarioName(int goal)
    {
        return Find(goal)[3];
    }

    public static int GetChallengeNumber(int goal)
    {
        return int.Parse(Find(goal)[4]);
    }

    public static int GetCarClass(int goal)
    {
        return int.Parse(Find(goal)[5]);
    }

    internal static float GetTarget(int goal)
    {
        return float.Parse(Find(goal)[6], CultureInfo.InvariantCulture);
    }

    internal static int GetStunt(int goal)
    {
        return (int)StuntDataManager.FindStuntNumberFromScenarioName(GetGoalScenarioName(goal));
    }

    public static Stunt.Measure GetMeasure(int goal)
    {
        return StuntDataManager.GetStuntMeasure(GetStunt(goal));
    }
}

/// <summary>
/// Turns the end of a challenge into trophies, personal bests and beaten goals in PlayerProgress,
/// the last reward's flag and StuntRewards. The stunt scene calls one of ChallengeCompleted,
/// ChallengeFailed, GoalCompleted and GoalFailed once a run ends.
/// </summary>
public static class RewardHandler
{
    /// <summary>
    /// Seven flags for each challenge, novice to pro, in the order that ChallengeCompleted counts
    /// them.
    /// </summary>
    public enum rewardFlags
    {
        R_NONE,
        R_NOVICEBRONZEBEATEN,
        R_NOVICESILVERBEATENNOTROPHY,
        R_NOVICESILVERBEATENBRONZEPREVIOUSLY,
        R_NOVICEGOLDBEATENNOTROPHY,
        R_NOVICEGOLDBEATENBRONZEPREVIOUSLY,
        R_NOVICEGOLDBEATENSILVERPREVIOUSLY,
        R_NOVICEPERFRECORDBEAT,
        R_ROOKIEBRONZEBEATEN,
        R_ROOKIESILVERBEATENNOTROPHY,
        R_ROOKIESILVERBEATENBRONZEPREVIOUSLY,
        R_ROOKIEGOLDBEATENNOTROPHY,
        R_ROOKIEGOLDBEATENBRONZEPREVIOUSLY,
        R_ROOKIEGOLDBEATENSILVERPREVIOUSLY,
        R_ROOKIEPERFRECORDBEAT,
        R_EXPERTBRONZEBEATEN,
        R_EXPERTSILVERBEATENNOTROPHY,
        R_EXPERTSILVERBEATENBRONZEPREVIOUSLY,
        R_EXPERTGOLDBEATENNOTROPHY,
        R_EXPERTGOLDBEATENBRONZEPREVIOUSLY,
        R_EXPERTGOLDBEATENSILVERPREVIOUSLY,
        R_EXPERTPERFRECORDBEAT,
        R_PROBRONZEBEATEN,
        R_PROSILVERBEATENNOTROPHY,
        R_PROSILVERBEATENBRONZEPREVIOUSLY,
        R_PROGOLDBEATENNOTROPHY,
        R_PROGOLDBEATENBRONZEPREVIOUSLY,
        R_PROGOLDBEATENSILVERPREVIOUSLY,
        R_PROPERFRECORDBEAT,
        R_PROBOTHRECORDBEAT,
        R_ANYCHALLENGEFAILED,
        R_BEATENSTANDARDGOAL
    }

    const int FlagsPerChallenge = 7;

    static rewardFlags m_LastReward = rewardFlags.R_NONE;

    public static rewardFlags GetLastReward()
    {
        return m_LastReward;
    }

    /// <summary>
    /// A finished run's score against the challenge's marks: a trophy above the one held gives its
    /// flag, else a score better than the personal best gives the record flag. A first finish
    /// without a trophy gives R_NONE.
    /// </summary>
    public static void ChallengeCompleted(uint stunt, uint challenge, float score)
    {
        int index = (int)(stunt * StuntDataManager.NumChallenges + challenge);
        int held = PlayerProgress.m_trophies[index];
        float best = PlayerProgress.m_bests[index];
        int won = 0;
        for (int trophy = 0; trophy < 3; trophy++)
        {
            if (StuntDataManager.IsAsGood((int)stunt, score, StuntDataManager.GetMark(stunt, challenge, trophy)))
            {
                won = trophy + 1;
            }
        }
        bool record = (best == 0) || !StuntDataManager.IsAsGood((int)stunt, best, score);

        m_LastReward = rewardFlags.R_NONE;
        if (won > held)
        {
            // Bronze is the first flag of a challenge, silver the next two and gold the three after,
            // each counted by the trophy held before.
            m_LastReward = rewardFlags.R_NOVICEBRONZEBEATEN + (int)challenge * FlagsPerChallenge + won * (won - 1) / 2 + held;
            PlayerProgress.m_trophies[index] = won;
        }
        else if (record && best != 0)
        {
            m_LastReward = rewardFlags.R_NOVICEPERFRECORDBEAT + (int)challenge * FlagsPerChallenge;
        }
        if (record)
        {
            PlayerProgress.m_bests[index] = score;
        }
        StuntRewards.SetResult(challenge, false, held, (won > held) ? won : 0);
        EndStunt(stunt, challenge, false);
    }

    public static void ChallengeFailed(uint stunt, uint challenge)
    {
        m_LastReward = rewardFlags.R_ANYCHALLENGEFAILED;
        StuntRewards.SetResult(challenge, true, StuntDataManager.GetTrophy(stunt, challenge), 0);
        EndStunt(stunt, challenge, true);
    }

    /// <summary>
    /// A goal's run, finished with a score in its stunt's measure: reaching the goal's target
    /// beats it, anything less counts as failed.
    /// </summary>
    public static void GoalCompleted(int goal, float score)
    {
        EndGoal(goal, StuntDataManager.IsAsGood(Goals.GetStunt(goal), score, Goals.GetTarget(goal)));
    }

    public static void GoalFailed(int goal)
    {
        EndGoal(goal, false);
    }

    static void EndGoal(int goal, bool beaten)
    {
        m_LastReward = beaten ? rewardFlags.R_BEATENSTANDARDGOAL : rewardFlags.R_ANYCHALLENGEFAILED;
        if (beaten)
        {
            PlayerProgress.m_goalsbeaten[goal] = 1;
            PlayerProgress.SetNeedToSave(4);
        }
        StuntRewards.SetResult((uint)Goals.GetChallengeNumber(goal), !beaten, 0, 0);
        if (PlayerProgress.m_previousgametype != PlayerProgress.PreviousGameType.GOAL || PlayerProgress.m_lastgoalplayed != goal)
        {
            PlayerProgress.m_lastgoalfailcount = 0;
        }
        PlayerProgress.m_previousgametype = PlayerProgress.PreviousGameType.GOAL;
        PlayerProgress.m_lastgoalplayed = goal;
        PlayerProgress.m_lastgoalfailcount += beaten ? 0 : 1;
    }

    /// <summary>
    /// Counts pro attempts and the fails on the last stunt played, and saves the stunts.
    /// </summary>
    static void EndStunt(uint stunt, uint challenge, bool failed)
    {
        if (challenge == StuntDataManager.NumChallenges - 1)
        {
            PlayerProgress.m_proattempts[stunt]++;
        }
        if (PlayerProgress.m_previousgametype != PlayerProgress.PreviousGameType.STUNT || PlayerProgress.m_laststuntplayed != (int)stunt)
        {
            PlayerProgress.m_laststuntfailcount = 0;
        }
        PlayerProgress.m_previousgametype = PlayerProgress.PreviousGameType.STUNT;
        PlayerProgress.m_laststuntplayed = (int)stunt;
        PlayerProgress.m_laststuntfailcount += failed ? 1 : 0;
        PlayerProgress.SetNeedToSave(2);
    }
}

/*
 * Builds the status text posted to Facebook or Twitter after a run. It draws on the current
 * selection in Game.comp, the last reward from RewardHandler, and localized strings. Both public
 * getters route to MakeStringToPost with a site flag. For a goal, the text is a site-specific
 * lead-in, given only when the standard goal was beaten, followed by the goal title. For a stunt,
 * it is an opening picked by reward, an optional medal phrase, then stage, stunt name, measure
 * wording and personal best.
 */
using Dravevia;

/// <summary>
/// Helper class for string operations pertaining to Social networking.
/// </summary>
public static class SocialHelper
{
    public enum SocialSite
    {
        FACEBOOK,
        TWITTER,
    };

    public static string GetTextToPostOnFacebook()
    {
        return MakeStringToPost(SocialSite.FACEBOOK);
    }

    public static string GetTextToPostOnTwitter()
    {
        return MakeStringToPost(SocialSite.TWITTER);
    }

    private static string MakeStringToPost(SocialSite type)
    {
		string s = string.Empty;

		// The measure comes from the goal when a goal is being played, otherwise from the selected
		// stunt, and decides the wording for the score.
		Stunt.Measure stuntScoreRequirement;
		if(Game.comp.IsPlayingGoal())
		{
    		stuntScoreRequirement = Goals.GetMeasure(Game.comp.selectedGoal);
		}
		else
		{
			stuntScoreRequirement = StuntDataManager.GetStuntMeasure((int) Game.comp.selectedStunt);
		}

		string scoredWith = string.Empty;
		// A measure other than these three leaves scoredWith empty.
		if(stuntScoreRequirement == Stunt.Measure.distance)
		{
			scoredWith = TextHandler.GetString("socialdistanceMess");
		}
		if(stuntScoreRequirement == Stunt.Measure.time)
		{
			scoredWith = TextHandler.GetString("socialtimeMess");
		}
		if(stuntScoreRequirement == Stunt.Measure.points)
		{
			scoredWith = TextHandler.GetString("socialscoreMess");
		}
		
		RewardHandler.rewardFlags lastRewardFlag = RewardHandler.GetLastReward();
		
		// Fetched in both cases but used only in the stunt branch.
		string stuntName = StuntDataManager.GetStuntName((int)Game.comp.selectedStunt);

		if (Game.comp.IsPlayingGoal())
		{
			string goalName = Goals.GetGoalTitleString(Game.comp.selectedGoal);
			// With any reward other than a beaten standard goal, s stays empty and the text is
			// just the goal title and a full stop.
			switch (type)
			{
			case SocialSite.TWITTER:
				if (lastRewardFlag == RewardHandler.rewardFlags.R_BEATENSTANDARDGOAL)
					s = TextHandler.GetString("socialtwittergoalMess");
				break;
			case SocialSite.FACEBOOK:
				if (lastRewardFlag == RewardHandler.rewardFlags.R_BEATENSTANDARDGOAL)
					s = TextHandler.GetString("socialfacebookgoalMess");
				break;
			}
			s += goalName + ".";
		}
		else
		{
			string stageType = string.Empty;
			// Challenges 0 to 3 map to the four stage strings; any other value leaves stageType
			// empty.
			if(Game.comp.selectedChallenge == 0)
			{
				stageType = TextHandler.GetString("socialstage1Mess"); 
			}
			
			if(Game.comp.selectedChallenge == 1)
			{
				stageType = TextHandler.GetString("socialstage2Mess"); 
			}
			
			if(Game.comp.selectedChallenge == 2)
			{
				stageType = TextHandler.GetString("socialstage3Mess"); 
			}
			
			if(Game.comp.selectedChallenge == 3)
			{
				stageType = TextHandler.GetString("socialprostageMess"); 
			}
			
			string personalBest = PlayerProgress.GetCurrentPersonalBestString(Game.comp.selectedStunt, Game.comp.selectedChallenge);
			
			// Failure and the record-beaten flags have their own openings; every other flag, medal
			// flags included, falls back to the first-time text.
			switch (type)
			{
			case SocialSite.TWITTER:
				if (lastRewardFlag == RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED)
					s = TextHandler.GetString("socialtwitternotrophyMess");
				else if
				   (lastRewardFlag == RewardHandler.rewardFlags.R_NOVICEPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIEPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_PROPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_PROBOTHRECORDBEAT)
					s = TextHandler.GetString("socialtwitterrecordMess");
				else
					s = TextHandler.GetString("socialtwitterfirstMess");
				break;
			case SocialSite.FACEBOOK:
				if (lastRewardFlag == RewardHandler.rewardFlags.R_ANYCHALLENGEFAILED)
					s = TextHandler.GetString("socialfacebooknotrophyMess");
				else if
				   (lastRewardFlag == RewardHandler.rewardFlags.R_NOVICEPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIEPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_PROPERFRECORDBEAT
				    || lastRewardFlag == RewardHandler.rewardFlags.R_PROBOTHRECORDBEAT)
					s = TextHandler.GetString("socialfacebookrecordMess");
				else
					s = TextHandler.GetString("socialfacebookfirstMess");
				break;
			}
			
			// A medal phrase, padded with spaces, goes after the opening; each of the three checks
			// below tests its own list of flags.
			if (lastRewardFlag == RewardHandler.rewardFlags.R_NOVICEBRONZEBEATEN
			    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIEBRONZEBEATEN
			    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTBRONZEBEATEN
			    || lastRewardFlag == RewardHandler.rewardFlags.R_PROBRONZEBEATEN)
				s += " " + TextHandler.GetString("socialbronzeMess") + " ";
			
			if (lastRewardFlag == RewardHandler.rewardFlags.R_NOVICESILVERBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_NOVICESILVERBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIESILVERBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIESILVERBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTSILVERBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTSILVERBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_PROSILVERBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_PROSILVERBEATENBRONZEPREVIOUSLY)
				s += " " + TextHandler.GetString("socialsilverMess") + " ";
			
			if (lastRewardFlag == RewardHandler.rewardFlags.R_NOVICEGOLDBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_NOVICEGOLDBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_NOVICEGOLDBEATENSILVERPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIEGOLDBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIEGOLDBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_ROOKIEGOLDBEATENSILVERPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTGOLDBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTGOLDBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_EXPERTGOLDBEATENSILVERPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_PROGOLDBEATENNOTROPHY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_PROGOLDBEATENBRONZEPREVIOUSLY
			    || lastRewardFlag == RewardHandler.rewardFlags.R_PROGOLDBEATENSILVERPREVIOUSLY)
				s += " " + TextHandler.GetString("socialgoldMess") + " ";
			
			// The final order is opening, medal phrase, stage, stunt name, full stop, measure
			// wording, personal best, full stop.
			s += stageType + " " + stuntName + ". " + scoredWith + " " + personalBest + ".";
		} 

        return s;
    }
};

// Stand-in for the GameCircle plug-in's wrapper: its start and the achievement progress reported
// are recorded in PluginCalls.
public static class GameCircleWrapper
{
    public static void init(bool useLeaderboards)
    {
        PluginCalls.Add("GameCircleWrapper.init {0}", useLeaderboards);
    }

    public static void updateAchievementProgress(string achievementId, float percentComplete)
    {
        PluginCalls.Add("GameCircleWrapper.updateAchievementProgress {0} {1}", achievementId, percentComplete);
    }
}

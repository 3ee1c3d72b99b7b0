// Stand-in for the OpenFeint plug-in's calls: the dashboards shown and the achievements unlocked
// are recorded in PluginCalls.
public static class OF
{
    public static void LaunchDashboard(OpenFeint.eDashboardPage page)
    {
        PluginCalls.Add("OF.LaunchDashboard {0}", page);
    }

    public static void UnlockAchievement(long achievementId)
    {
        PluginCalls.Add("OF.UnlockAchievement {0}", achievementId);
    }
}

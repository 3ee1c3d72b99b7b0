// Stand-in for the Game Center service: the achievements reported and the screens shown are
// recorded in PluginCalls.
public class GameCenter
{
    public static readonly GameCenter instance = new GameCenter();

    public void ReportAchievement(string achievementId, float percentComplete)
    {
        PluginCalls.Add("GameCenter.ReportAchievement {0} {1}", achievementId, percentComplete);
    }

    public void ShowAchievements()
    {
        PluginCalls.Add("GameCenter.ShowAchievements");
    }

    public void ShowLeaderboards()
    {
        PluginCalls.Add("GameCenter.ShowLeaderboards");
    }
}

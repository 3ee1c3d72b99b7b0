// Stand-in for the GameCircle plug-in's overlay: each showing is recorded in PluginCalls.
public static class GameCircle
{
    public static void showAchievementsOverlay()
    {
        PluginCalls.Add("GameCircle.showAchievementsOverlay");
    }
}

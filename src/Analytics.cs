/// <summary>
/// The game's analytics events, sent to the analytics service. Game makes the one instance.
/// </summary>
public class Analytics
{
    static Analytics m_Instance;

    public static Analytics instance { get { return m_Instance; } }

    public Analytics()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Called before something that pauses the application, such as an ad or a login, so the
    /// pause does not end the game session.
    /// </summary>
    public void NoGameEndOnApplicationPause()
    {
        AnalyticsService.KeepSessionOnNextPause();
    }

    public void EngageStuntSelect()
    {
        AnalyticsService.LogEvent("EngageStuntSelect");
    }

    public void EngageStuntSelectAfterStunt(int stunt, int failCount)
    {
        AnalyticsService.LogEvent("EngageStuntSelectAfterStunt", "stunt", stunt, "fails", failCount);
    }

    public void EngageStuntSelectAfterGoal(int goal, int failCount)
    {
        AnalyticsService.LogEvent("EngageStuntSelectAfterGoal", "goal", goal, "fails", failCount);
    }

    public void OpenStuntPurchase(int stunt)
    {
        AnalyticsService.LogEvent("OpenStuntPurchase", "stunt", stunt);
    }

    public void StuntPurchased(string stuntName, int stunt, int coinCost, int dollarCost)
    {
        AnalyticsService.LogEvent("StuntPurchased", "name", stuntName, "stunt", stunt, "coins", coinCost, "dollars", dollarCost);
    }

    public void PlayerInfo(string gender, string locale)
    {
        AnalyticsService.SetUserInfo(gender, locale);
    }
}

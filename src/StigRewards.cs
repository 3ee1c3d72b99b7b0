using UnityEngine;
using Dravevia;

/// <summary>
/// The rewards programme: its popup is offered once a run, until the player asks never to see it
/// again, and sends the player to the programme's page.
/// </summary>
public class StigRewards : MonoBehaviour
{
    const string DontShowAgainKey = "StigRewardsDontShowAgain";

    static StigRewards m_Instance;

    bool m_Promoted = false;

    public static StigRewards instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
    }

    public bool CanShowPopupBox(PopupBox popup)
    {
        return popup != null && !m_Promoted && PlayerPrefs.GetInt(DontShowAgainKey) == 0;
    }

    public void Promoted()
    {
        Dev.Log("StigRewards.Promoted");
        m_Promoted = true;
    }

    public void GoThereNow()
    {
        Dev.Log("StigRewards.GoThereNow");
        Application.OpenURL(ConfigHandler.GetString("StigRewardsURL"));
    }

    public void DontShowAgain()
    {
        Dev.Log("StigRewards.DontShowAgain");
        PlayerPrefs.SetInt(DontShowAgainKey, 1);
    }
}

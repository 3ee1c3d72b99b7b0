using UnityEngine;
using Dravevia;

/// <summary>
/// Sends the player to the game's store page to rate it.
/// </summary>
public class RateThisApp : MonoBehaviour
{
    static RateThisApp m_Instance;
    public static RateThisApp instance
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

    public void RateNow()
    {
        Dev.Log("RateThisApp.RateNow");
        Application.OpenURL(ConfigHandler.GetString("RateThisAppURL"));
    }
}

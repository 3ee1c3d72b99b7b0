using UnityEngine;
using Dravevia;

/// <summary>
/// Opens the page of the maker's other games.
/// </summary>
public class MoreFromTheEVLEDEX : MonoBehaviour
{
    static MoreFromTheEVLEDEX m_Instance;
    public static MoreFromTheEVLEDEX instance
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

    public void Show()
    {
        Dev.Log("MoreFromTheEVLEDEX.Show");
        Application.OpenURL(ConfigHandler.GetString("MoreGamesURL"));
    }
}

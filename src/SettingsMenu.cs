using UnityEngine;

/// <summary>
/// Opens the steering settings page over the menu; Back on that page returns to the page before.
/// </summary>
public class SettingsMenu : MonoBehaviour
{
    public NewMenuPage m_SettingsPage;

    static SettingsMenu m_Component;

    public static SettingsMenu comp { get { return m_Component; } }

    void Awake()
    {
        m_Component = this;
    }

    public void Open()
    {
        MainMenu.comp.GoToPage(m_SettingsPage);
    }
}

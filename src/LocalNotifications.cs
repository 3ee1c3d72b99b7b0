using UnityEngine;

/// <summary>
/// Schedules the device's local notifications.
/// </summary>
public class LocalNotifications : MonoBehaviour
{
    static LocalNotifications m_Instance;
    public static LocalNotifications instance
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

    /// <summary>
    /// Shows the text in a notification that many seconds from now.
    /// </summary>
    public void CreateNew(int seconds, string text)
    {
        Dev.Log("LocalNotifications.CreateNew {0} {1}", seconds, text);
        EtceteraAndroid.scheduleNotification(seconds, text);
    }
}

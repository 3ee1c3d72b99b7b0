using UnityEngine;

/// <summary>
/// The player's control settings, a component of the menu scene; the values are kept with the
/// player's progress and saved with PlayerProgress.SetNeedToSave(1).
/// </summary>
public class Settings : MonoBehaviour
{
    public enum ControlType
    {
        TouchButtons,
        TouchAndDrag,
        Accelerometer
    }

    static private Settings m_Component = null;
    static public Settings comp { get { return m_Component; } }

    void Awake()
    {
        m_Component = this;
    }

    public ControlType controlType
    {
        get { return PlayerProgress.m_controltype; }
        set { PlayerProgress.m_controltype = value; }
    }

    public float accelerometerSensitivity
    {
        get { return PlayerProgress.m_accelerometersensitivity; }
        set { PlayerProgress.m_accelerometersensitivity = value; }
    }
}

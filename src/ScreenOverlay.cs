using UnityEngine;

/// <summary>
/// A full-screen tint drawn between UI layers: at depth, by a camera at cameraDepth. A page that
/// changes it saves currentState first and restores it when it leaves.
/// </summary>
public class ScreenOverlay : MonoBehaviour
{
    public struct State
    {
        public float depth;
        public float cameraDepth;
        public Color colour;
        public bool hidden;
    }

    public static readonly Color DefaultColour = new Color(0f, 0f, 0f, 0.6f);

    State m_State = new State { colour = DefaultColour, hidden = true };

    public State currentState { get { return m_State; } set { m_State = value; } }

    public float depth { get { return m_State.depth; } set { m_State.depth = value; } }

    public float cameraDepth { get { return m_State.cameraDepth; } set { m_State.cameraDepth = value; } }

    public Color colour { get { return m_State.colour; } set { m_State.colour = value; } }

    public bool hidden { get { return m_State.hidden; } set { m_State.hidden = value; } }
}

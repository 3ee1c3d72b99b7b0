/*
 * Keeps each control's place in a parent and child tree, along with its offset, scale, rotation,
 * depth and the hidden, disabled and locked flags that renderers and input read. Setting parent
 * updates both ends of the link. position adds local offsets up the chain, and the recursive
 * setters push one flag value down through every descendant. Touches enter only through
 * TouchEnded, which filters them before a subclass's OnTouchEnded sees them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A control in a tree of controls. Positions are local to the parent; position is in the root's
/// space. Nothing is drawn here: a control keeps its state and the renderer draws it.
/// </summary>
public abstract class NuiControl
{
    string m_Name;
    NuiControl m_Parent;
    /// <summary>
    /// Ordered by when each child was attached through parent; the children property hands out a
    /// fresh copy, so callers cannot change this list.
    /// </summary>
    List<NuiControl> m_Children = new List<NuiControl>();
    NuiControlRenderer m_Renderer;
    Vector2 m_LocalPosition;
    Vector2 m_Scale = Vector2.one;
    float m_LocalRotation;
    float m_Depth;
    bool m_Hidden;
    bool m_Disabled;
    bool m_Locked;

    public Nui.HorizontalAnchor horizontalAnchor { get; set; } = Nui.HorizontalAnchor.Centre;
    public Nui.VerticalAnchor verticalAnchor { get; set; } = Nui.VerticalAnchor.MIDDLE;

    protected NuiControl(string name, NuiControlRenderer renderer, Vector2 position, float depth)
    {
        m_Name = name;
        m_Renderer = renderer;
        m_LocalPosition = position;
        m_Depth = depth;
    }

    public string name { get { return m_Name; } }

    protected NuiControlRenderer renderer { get { return m_Renderer; } }

    public NuiControl[] children { get { return m_Children.ToArray(); } }

    public NuiControl parent
    {
        get { return m_Parent; }
        // Leaves the old parent's list before joining the new one, so a control is never listed
        // under two parents. Setting the same parent again moves the control to the end of its
        // siblings, and null leaves it as a root of its own.
        set
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = value;
            if (value != null)
            {
                value.m_Children.Add(this);
            }
        }
    }

    public Vector2 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

    public float localPositionX { get { return m_LocalPosition.x; } set { m_LocalPosition.x = value; } }

    public float localPositionY { get { return m_LocalPosition.y; } set { m_LocalPosition.y = value; } }

    public Vector2 position
    {
        // Adds local offsets up the chain: a child at (10, 0) under a parent at (100, 50) is at
        // (110, 50). Rotation and scale of the parents play no part here.
        get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
        // Converts back through the current parent, so a later move of the parent carries this
        // control along.
        set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
    }

    /// <summary>
    /// Degrees, anticlockwise.
    /// </summary>
    public float localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

    public Vector2 scale { get { return m_Scale; } set { m_Scale = value; } }

    public bool hidden { get { return m_Hidden; } set { m_Hidden = value; } }

    public bool disabled { get { return m_Disabled; } set { m_Disabled = value; } }

    public bool locked { get { return m_Locked; } set { m_Locked = value; } }

    /// <summary>
    /// Write-only: the value overwrites each descendant's own flag, and reading goes through hidden
    /// on each control.
    /// </summary>
    public bool hiddenRecursive
    {
        set
        {
            m_Hidden = value;
            foreach (NuiControl child in m_Children)
            {
                child.hiddenRecursive = value;
            }
        }
    }

    public bool disabledRecursive
    {
        set
        {
            m_Disabled = value;
            foreach (NuiControl child in m_Children)
            {
                child.disabledRecursive = value;
            }
        }
    }

    public bool lockedRecursive
    {
        set
        {
            m_Locked = value;
            foreach (NuiControl child in m_Children)
            {
                child.lockedRecursive = value;
            }
        }
    }

    /// <summary>
    /// The one way a finished touch reaches a control. A control that is hidden, disabled or
    /// locked, or that sits under a hidden or disabled one, ignores it.
    /// </summary>
    public void TouchEnded(CustomTouch touch)
    {
        // Only this control's own lock is tested; locks reach children through lockedRecursive,
        // not through the walk below.
        if (m_Locked)
        {
            return;
        }
        // Starts with the control itself and climbs to the root, so one hidden or disabled
        // container silences every control beneath it.
        for (NuiControl control = this; control != null; control = control.m_Parent)
        {
            if (control.m_Hidden || control.m_Disabled)
            {
                return;
            }
        }
        OnTouchEnded(touch);
    }

    protected virtual void OnTouchEnded(CustomTouch touch)
    {
    }
}

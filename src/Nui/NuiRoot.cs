using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The top of a tree of controls, owned by an object's transform. It lives as long as that
/// object does.
/// </summary>
public class NuiRoot : NuiControl
{
    static List<NuiRoot> s_Roots = new List<NuiRoot>();

    Transform m_Transform;

    NuiRoot(string name, Transform transform) : base(name, null, Vector2.zero, 0f)
    {
        m_Transform = transform;
    }

    public static NuiRoot Create(string name, Transform transform)
    {
        NuiRoot root = new NuiRoot(name, transform);
        s_Roots.Add(root);
        return root;
    }

    /// <summary>
    /// Every root whose owner has not been destroyed, oldest first.
    /// </summary>
    public static NuiRoot[] roots
    {
        get
        {
            s_Roots.RemoveAll(root => root.m_Transform == null);
            return s_Roots.ToArray();
        }
    }
}

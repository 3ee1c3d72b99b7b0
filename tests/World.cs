using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset world and a fresh PlayerPrefs folder, and fails if the game's
/// code threw inside a frame.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string m_Folder = Path.Combine(Path.GetTempPath(), "stunt-tests", Guid.NewGuid().ToString("N"));

    protected World()
    {
        Engine.Reset(m_Folder);
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.exceptions);
        Directory.Delete(m_Folder, true);
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Runs frames until the condition holds, for work that finishes in real time.
    /// </summary>
    protected static void RunUntil(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            Engine.Frame();
        }
        Assert.True(condition());
    }

    protected static NuiRoot Root(string name)
    {
        return Array.Find(NuiRoot.roots, r => r.name == name);
    }

    protected static IEnumerable<NuiControl> All(NuiControl control)
    {
        yield return control;
        foreach (NuiControl child in control.children)
        {
            foreach (NuiControl c in All(child))
            {
                yield return c;
            }
        }
    }

    /// <summary>
    /// The first control at or below the one given with that name, or text.
    /// </summary>
    protected static T Find<T>(NuiControl root, string name) where T : NuiControl
    {
        foreach (NuiControl c in All(root))
        {
            if (c is T && (c.name == name || (c is NuiText && ((NuiText)c).text == name)))
            {
                return (T)c;
            }
        }
        return null;
    }

    protected static NuiControl Find(NuiControl root, string name)
    {
        return Find<NuiControl>(root, name);
    }
}

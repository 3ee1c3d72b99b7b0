/*
 * Wraps Unity's Debug logging and a break-on-failure assert behind conditional-compilation
 * symbols. Calls to Log, LogWarning and LogError are kept only where LOG is defined, and Assert
 * calls only where ASSERT is defined, with their argument expressions. Even when compiled in, each
 * acts only in a debug build. Messages are formatted with string.Format and then prefixed with the
 * current frame number.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Dev class for general debug/internal use
/// </summary>
public static class Dev
{
    private static bool isDebugBuild
    {
        get
        {
            return Debug.isDebugBuild;
        }
    }

    /// <summary>
    /// _Assert is conditional too, so with ASSERT undefined every path to it is dropped.
    /// </summary>
    [Conditional("ASSERT")]
	private static void _Assert(bool condition, string message)
    {
        if (isDebugBuild)
        {
            if (!condition)
            {
                Debug.LogError(FormatLogString("Dev.Assert: " + message));
                // Pauses the editor after logging, so the failing frame can be inspected.
                Debug.Break();
            }
        }
    }

    private static string FormatLogString(object s)
    {
        // For example, frame 120 and "loaded" give "[120] loaded".
        return string.Format("[{0}] {1}", Time.frameCount, s);
    }

    #region LOGGING - disabled for release/non-debug builds
    // Logging (Conditional-aware)
    [Conditional("LOG")]
    public static void Log(object s, params object[] p)
    {
        if (isDebugBuild)
        {
            // Only strings are treated as format patterns; any other object is logged through its
            // ToString.
            if (s is string)
            {
                s = string.Format(s as string, p);
            }
            Debug.Log(FormatLogString(s));
        }
    }

    [Conditional("LOG")]
    public static void LogWarning(object s, params object[] p)
    {
        if (isDebugBuild)
        {
            if (s is string)
            {
                s = string.Format(s as string, p);
            }
            Debug.LogWarning(FormatLogString(s));
        }
    }

    [Conditional("LOG")]
    public static void LogError(object s, params object[] p)
    {
        if (isDebugBuild)
        {
            if (s is string)
            {
                s = string.Format(s as string, p);
            }
            Debug.LogError(FormatLogString(s));
        }
    }
    #endregion

    #region ASSERT - disabled if ASSERT is not defined
    // Assert (Conditional-aware)
    [Conditional("ASSERT")]
    public static void Assert(bool b)
    {
        _Assert(b, string.Empty);
    }

    [Conditional("ASSERT")]
    public static void Assert(bool b, string s, params object[] p)
    {
        // The message is formatted before the check, so this happens even when the assert passes.
        s = string.Format(s, p);
        _Assert(b, s);
    }

    /// <summary>
    /// The object overloads check only that o is not null, as Download.Start does for its
    /// DownloadInfo.
    /// </summary>
    [Conditional("ASSERT")]
    public static void Assert(object o)
    {
        _Assert(o != null, string.Empty);
    }

    [Conditional("ASSERT")]
    public static void Assert(object o, string s, params object[] p)
    {
        s = string.Format(s, p);
        _Assert(o != null, s);
    }
    #endregion
}

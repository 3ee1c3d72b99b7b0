// Stands in for the analytics service's client library that the game's Analytics class sends its
// events to. Nothing leaves the device: each call prints one line and keeps it in `calls`, emptied
// with the world by Engine.Reset.
using System;
using System.Collections.Generic;

public static class AnalyticsService
{
    public static readonly List<string> calls = new List<string>();

    static AnalyticsService()
    {
        UnityEngine.Engine.onReset += calls.Clear;
    }

    /// <summary>
    /// An event with its parameters as name, value pairs.
    /// </summary>
    public static void LogEvent(string name, params object[] parameters)
    {
        string line = "AnalyticsService.LogEvent " + name;
        for (int i = 0; i + 1 < parameters.Length; i += 2)
        {
            line += " " + parameters[i] + "=" + parameters[i + 1];
        }
        Record(line);
    }

    public static void SetUserInfo(string gender, string locale)
    {
        Record("AnalyticsService.SetUserInfo gender=" + gender + " locale=" + locale);
    }

    /// <summary>
    /// The next pause of the application does not end the session.
    /// </summary>
    public static void KeepSessionOnNextPause()
    {
        Record("AnalyticsService.KeepSessionOnNextPause");
    }

    static void Record(string line)
    {
        Console.WriteLine(line);
        calls.Add(line);
    }
}

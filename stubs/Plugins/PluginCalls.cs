// Not a stand-in: the record of every call made to the plug-in stand-ins, one line each, which
// the host prints and the tests read. It is emptied with the world by Engine.Reset.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PluginCalls
{
    public static readonly List<string> lines = new List<string>();

    static PluginCalls()
    {
        Engine.onReset += lines.Clear;
    }

    public static void Add(string format, params object[] args)
    {
        string line = string.Format(format, args);
        Console.WriteLine(line);
        lines.Add(line);
    }
}

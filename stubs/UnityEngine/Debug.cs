// Stand-in for the Unity engine: the console log of a debug build.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Pauses the editor in Unity; a player has none, so it does nothing.
        /// </summary>
        public static void Break()
        {
        }
    }
}

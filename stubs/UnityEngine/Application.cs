// Stand-in for the Unity engine: the application's platform, paths, network state, quitting and
// level loading through the builders that the host registers with Engine.RegisterLevel, and the
// URLs opened.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Spanish,
        Unknown
    }

    public static class Application
    {
        /// <summary>
        /// The device's language; the host may change it.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// The host may change it to play the device going offline.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath { get; internal set; }
        public static string temporaryCachePath { get; internal set; }

        /// <summary>
        /// The URLs given to OpenURL, oldest first.
        /// </summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
            openedURLs.Add(url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quitRequested = true;
        }

        /// <summary>
        /// The level loads at the end of the frame, or at once outside a frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }
    }
}

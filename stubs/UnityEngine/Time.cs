// Stand-in for the Unity engine: game time, advanced by the driver 1/30 s a frame, and the real
// time since the program started.
namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch s_RealTime = System.Diagnostics.Stopwatch.StartNew();

        public static float realtimeSinceStartup { get { return (float)s_RealTime.Elapsed.TotalSeconds; } }
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}

// Stand-in for the Unity engine: the device's screen size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 800; } }
    }
}

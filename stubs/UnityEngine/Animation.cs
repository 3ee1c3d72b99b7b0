// Stand-in for the Unity engine: an animation component. Nothing moves; it keeps the clip it was
// last told to play.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        string m_Playing;

        public bool Play(string animation)
        {
            m_Playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return m_Playing == name;
        }
    }
}

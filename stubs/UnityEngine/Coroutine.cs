// Stand-in for the Unity engine: coroutines and what they can wait for. The driver resumes them:
// after a null yield the next frame, after WaitForSeconds once that much game time has passed,
// after WaitForFixedUpdate at the next fixed step, after a Coroutine once it has ended.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;

        // What it waits for: a frame number, a game time, the next fixed step, or a coroutine.
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal bool m_WaitsForFixedUpdate;
        internal Coroutine m_WaitsFor;
    }
}

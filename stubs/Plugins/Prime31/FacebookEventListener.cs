// Stand-in for the Prime31 Facebook plug-in's event listener component, which logs the
// manager's events while it is enabled.
using UnityEngine;

namespace Prime31
{
    public class FacebookEventListener : MonoBehaviour
    {
        void Awake()
        {
            FacebookManager.loginSucceededEvent += () => Log("loginSucceededEvent");
            FacebookManager.loginFailedEvent += error => Log("loginFailedEvent: " + error);
        }

        void Log(string message)
        {
            if (this && enabled)
            {
                Debug.Log("FacebookEventListener " + message);
            }
        }
    }
}

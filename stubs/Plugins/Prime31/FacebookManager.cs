// Stand-in for the Prime31 Facebook plug-in's event manager: the login events, raised by
// FacebookAndroid.login. Its listeners are dropped with the world by Engine.Reset.
using System;
using UnityEngine;

namespace Prime31
{
    public static class FacebookManager
    {
        public static event Action loginSucceededEvent;
        public static event Action<string> loginFailedEvent;

        static FacebookManager()
        {
            Engine.onReset += () =>
            {
                loginSucceededEvent = null;
                loginFailedEvent = null;
            };
        }

        internal static void OnLoginSucceeded()
        {
            PluginCalls.Add("FacebookManager.loginSucceededEvent");
            if (loginSucceededEvent != null)
            {
                loginSucceededEvent();
            }
        }

        internal static void OnLoginFailed(string error)
        {
            PluginCalls.Add("FacebookManager.loginFailedEvent {0}", error);
            if (loginFailedEvent != null)
            {
                loginFailedEvent(error);
            }
        }
    }
}

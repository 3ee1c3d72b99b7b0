// Stand-in for the GameCircle plug-in's wrapper: its start and the achievement progress reported
// are recorded in PluginCalls. As the plug-in does once it has started, init reports the service
// ready through serviceReadyEvent, whose listeners are dropped with the world by Engine.Reset.
using System;
using UnityEngine;

public static class GameCircleWrapper
{
    public static event Action serviceReadyEvent;

    static GameCircleWrapper()
    {
        Engine.onReset += () => serviceReadyEvent = null;
    }

    public static void init(bool useLeaderboards)
    {
        PluginCalls.Add("GameCircleWrapper.init {0}", useLeaderboards);
        PluginCalls.Add("GameCircleWrapper.serviceReadyEvent");
        if (serviceReadyEvent != null)
        {
            serviceReadyEvent();
        }
    }

    public static void updateAchievementProgress(string achievementId, float percentComplete)
    {
        PluginCalls.Add("GameCircleWrapper.updateAchievementProgress {0} {1}", achievementId, percentComplete);
    }
}

// Stand-in for the Prime31 AdMob plug-in's event manager. With no ad network only the failure
// events are ever raised.
using System;

public static class AdMobManager
{
    public static event Action adViewDidReceiveAdEvent;
    public static event Action<string> adViewFailedToReceiveAdEvent;
    public static event Action interstitialDidReceiveAdEvent;
    public static event Action<string> interstitialFailedToReceiveAdEvent;

    internal static void OnAdViewFailed(string error)
    {
        if (adViewFailedToReceiveAdEvent != null)
        {
            adViewFailedToReceiveAdEvent(error);
        }
    }

    internal static void OnInterstitialFailed(string error)
    {
        if (interstitialFailedToReceiveAdEvent != null)
        {
            interstitialFailedToReceiveAdEvent(error);
        }
    }
}

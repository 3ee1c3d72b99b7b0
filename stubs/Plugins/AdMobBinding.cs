// Stand-in for the Prime31 AdMob plug-in's binding, with no ad network behind it: banners and
// interstitials are asked for and never received, so an interstitial is never ready.
public enum AdMobBannerType
{
    SmartBannerLandscape,
    iPad_320x250
}

public static class AdMobBinding
{
    public static void init(string publisherId, bool isTesting)
    {
        PluginCalls.Add("AdMobBinding.init {0} {1}", publisherId, isTesting);
    }

    public static void createBanner(AdMobBannerType type, float x, float y)
    {
        PluginCalls.Add("AdMobBinding.createBanner {0} {1} {2}", type, x, y);
        AdMobManager.OnAdViewFailed("No ad network.");
    }

    public static void destroyBanner()
    {
        PluginCalls.Add("AdMobBinding.destroyBanner");
    }

    public static void requestInterstitalAd(string unitId)
    {
        PluginCalls.Add("AdMobBinding.requestInterstitalAd {0}", unitId);
        AdMobManager.OnInterstitialFailed("No ad network.");
    }

    public static bool isInterstitialAdReady()
    {
        PluginCalls.Add("AdMobBinding.isInterstitialAdReady");
        return false;
    }

    public static void showInterstitialAd()
    {
        PluginCalls.Add("AdMobBinding.showInterstitialAd");
    }
}

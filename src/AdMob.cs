/*
 * Wraps AdMobBinding as a scene singleton. Awake stores the instance, then Start waits for
 * ConfigHandler and calls Init, which reads the config, initialises the binding and subscribes
 * private handlers to AdMobManager events. Those handlers log each event and raise it again
 * through the public static actions. The banner, interstitial and hide methods act only when Init
 * has set m_Enabled. Calls to methods marked [Conditional("ENABLED")] are dropped at compile time
 * unless ENABLED is defined where they are called; when the call to Init is dropped, m_Enabled
 * stays false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using Dravevia;

public class AdMob : MonoBehaviour {

    private static AdMob m_Instance;

    /// <summary>
    /// These start as empty lambdas, so the handlers below can Invoke them even when no listener
    /// has been added.
    /// </summary>
    public static System.Action onReceivedAd = () => { };
    public static System.Action<string> onDidNotReceiveAd = (a) => { };
    public static System.Action onReceivedInterstitial = () => { };
    public static System.Action<string> onDidNotReceiveInterstitial = (a) => { };

    private bool m_Enabled;
    private string m_InterstitialUnitId;
    private bool m_iPad = false;

    public static AdMob instance
    {
        get
        {
            return m_Instance;
        }
    }

    public bool isEnabled
    {
        get
        {
            return false;
        }
    }

    private bool iPad
    {
        get { return m_iPad; }
    }

    void Awake()
    {
        m_Instance = this;
    }

	/// <summary>
	/// Waits for the config to be ready, then calls Init, which reads whether ads are enabled.
	/// </summary>
	IEnumerator Start()
    {
        yield return StartCoroutine(ConfigHandler.WaitUntilReady());
        Init();
    }

    [Conditional("ENABLED")]
    void Init()
    {
        // Any nonzero AdMobEnabled_Android value enables ads; 0 leaves m_Enabled false and skips
        // both binding init and event subscription.
        m_Enabled = (0 != (ConfigHandler.GetInt("AdMobEnabled_Android")));
        if (m_Enabled)
        {
            string pid = ConfigHandler.GetString("AdMobPublisherId");
            // Test mode is on in debug builds only.
            bool testing = UnityEngine.Debug.isDebugBuild;
            AdMobBinding.init(pid, testing);
            AdMobManager.adViewDidReceiveAdEvent += OnReceivedAd;
            AdMobManager.adViewFailedToReceiveAdEvent += OnDidNotReceiveAd;
            AdMobManager.interstitialDidReceiveAdEvent += OnReceivedInterstitial;

            AdMobManager.interstitialFailedToReceiveAdEvent += OnDidNotReceiveInterstitial;
        }
    }

    void OnReceivedAd()
    {
        Dev.Log("AdMob.OnReceivedAd");
        onReceivedAd.Invoke();
    }

    void OnDidNotReceiveAd(string error)
    {
        Dev.Log("AdMob.OnDidNotReceiveAd {0}", error);
        onDidNotReceiveAd.Invoke(error);
    }

    void OnReceivedInterstitial()
    {
        Dev.Log("AdMob.OnReceivedInterstitial");
        onReceivedInterstitial.Invoke();
    }

    void OnDidNotReceiveInterstitial(string error)
    {
        Dev.Log("AdMob.OnDidNotReceiveInterstitial {0}", error);
        onDidNotReceiveInterstitial.Invoke(error);
    }

    [Conditional("ENABLED")]
    public void ShowSmartBanner()
    {
        Dev.Log("AdMob.ShowSmartBanner: {0}", m_Enabled);
        if (m_Enabled)
        {
            float x = 0, y = 0;
            // The smart banner goes at x 0, with y 678 when iPad is true and 288 otherwise; m_iPad
            // starts false.
            if (iPad)
            {
                y = 678;
            }
            else
            {
                y = 288;
            }
            AdMobBinding.createBanner(AdMobBannerType.SmartBannerLandscape, x, y);
        }
    }

    [Conditional("ENABLED")]
    public void ShowMPU()
    {
        Dev.Log("AdMob.ShowMPU: {0}", m_Enabled);
        if (m_Enabled)
        {
            // The MPU is placed at (362, 259) when iPad is true and at (90, 35) otherwise.
            float x = 0, y = 0;
            if (iPad)
            {
                x = 362;
                y = 259;
            }
            else
            {
                x = 90;
                y = 35;
            }

            Dev.Log("x=" + x);
            Dev.Log("y=" + y);

            AdMobBinding.createBanner(AdMobBannerType.iPad_320x250, x, y);
        }
    }

    [Conditional("ENABLED")]
    public void Hide()
    {
        if (m_Enabled)
        {
            AdMobBinding.destroyBanner();
        }
    }

    /**
     * pre-cache interstitial ad content for display at a later time
     */
    [Conditional("ENABLED")]
    public void RequestInterstitial()
    {
        Dev.Log("AdMob.RequestInterstitial: {0}", m_Enabled);
        if (m_Enabled)
        {
            AdMobBinding.requestInterstitalAd(m_InterstitialUnitId);
        }
    }
    
    /// <summary>
    /// This method is not marked Conditional because C# allows that attribute only on void methods.
    /// When ads are disabled it returns false without calling the binding.
    /// </summary>
    public bool IsInterstitialReady()
    {
        if(m_Enabled)
            return AdMobBinding.isInterstitialAdReady();
        else
            return false;
    }

    [Conditional("ENABLED")]
    public void ShowInterstitial()
    {
        Dev.Log("AdMob.ShowInterstitial: {0}", m_Enabled);
        if (m_Enabled)
        {
            Game.comp.analytics.NoGameEndOnApplicationPause();
            AdMobBinding.showInterstitialAd();
        }
    }
}

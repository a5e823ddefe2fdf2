/*
 * Keeps a single shared broker that sets up the ad layer through ADUtil and then passes
 * scene-based load and show requests to ADTrader.inst. ADTrader's callbacks are turned into the
 * broker's C# events. InitAd hands ADUtil the screen size, a main-thread queue, a camera getter
 * and a logging callback. Reward and interstitial shows each pass a private handler that later
 * raises the matching events. Native ads arrive through OnShowNative, which stores the wrapper and
 * picks a custom-UI or adapter path.
 */
using System;
using Ad;
using UnityEngine;

public class CalnebexBroker
{
    /// <summary>
    /// Of these events, this class raises only OnRewardComplete, OnRewardSkip, OnRewardClose and
    /// OnInterClose.
    /// </summary>
    public event EventHandler<EventArgs>
        OnRewardClose, OnRewardComplete, OnRewardSkip, OnRewardReady, OnRewardClick, OnInterClose, OnInterClick;

    private static CalnebexBroker _instance;
    private INativeWrapper _nativeWrapper;

    private FBNativeAd _fbNative;

    /// <summary>
    /// The instance is created on first read and reused after that. Creating it does not set up
    /// ads; InitAd does that.
    /// </summary>
    public static CalnebexBroker Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CalnebexBroker();
            }

            return _instance;
        }
    }


    public void InitAd(GameObject root)
    {
        Debug.Log("InitAd!");
        // The physical display size in pixels and Screen.dpi go to ADUtil. The dispatcher's
        // Enqueue is passed so ADUtil can queue work onto Unity's main thread.
        ADUtil.Init(root,
            Display.main.systemWidth, Display.main.systemHeight, Screen.dpi,
            UnityMainThreadDispatcher.Instance().Enqueue,
            FetchMainCamera,
            CollectAdData,
            GetCountryCode(),
            GetStandDpi(),
            false);

        ADUtil.calleeVideoStateChange = OnVideoStateChange;
        DeployAd();
    }

    private Camera FetchMainCamera()
    {
        return Camera.main;
    }

    /// <summary>
    /// ADUtil uses this as its data callback. It only logs event, source, unit, reason and group.
    /// The optional parameters let callers omit everything after the unit.
    /// </summary>
    private void CollectAdData(string strEvent, string source, string unit,
        string reason = "", double loadSec = -1, long game = -1, long fcnt = 0, long ftotal = 0
        , string scene = "", string group = "")
    {
        DebugUtils.DebugLog("AdSample-CollectAdData:" + strEvent + ":" + source + ":"
                                                      + unit + " reason: " + reason + " scene:  group:"
                                                      + group);
    }


    private string GetCountryCode()
    {
        return "";
    }

    /// <summary>
    /// This fixed standard dpi goes to ADUtil.Init next to the device's measured Screen.dpi.
    /// </summary>
    private int GetStandDpi()
    {
        return 160;
    }

    private void DeployAd()
    {
        string cfgdata = ReadAdCfg();
    }

    string ReadAdCfg()
    {
        // The path is relative to a Resources folder and has no extension. If the asset is
        // missing, the `as` cast yields null and reading .text throws a NullReferenceException.
        TextAsset adCfg = Resources.Load("Json/cfg/AdCfg") as TextAsset;
        return adCfg.text;
    }

    private void OnVideoStateChange(bool avaiable)
    {
    }

    public void LoadInterAd(string scense)
    {
    }

    public void ShowInterAd(string scense)
    {
        // ADTrader calls HandleInterClose when the interstitial closes, and that raises
        // OnInterClose.
        ADTrader.inst.Show(scense, HandleInterClose);
    }


    protected void HandleInterClose()
    {
        // The null check lets the call run with no subscribers. The broker itself is passed as the
        // sender.
        if (OnInterClose != null)
            OnInterClose(this, new EventArgs());
    }

    public bool IsSceneReady(string scense)
    {
        return true;
    }

    public string SceneState(string scense)
    {
        // Returns ADTrader's state string unchanged and logs it together with the scene name.
        string re = ADTrader.inst.SceneState(scense);
        DebugUtils.DebugLog("AdSample-Scene:" + scense + " State:" + re);
        return re;
    }


    public bool IsNativeReady()
    {
        // Native readiness is ADTrader's availability of the unit named "native".
        return ADTrader.inst.IsAvaiable("native");
    }


    public void LoadRewardAd(string scense)
    {
        ADTrader.inst.Load(scense);
    }

    public void ShowRewardAd(string scense)
    {
        // Only the reward show is wrapped. A thrown exception is logged by message and swallowed,
        // so no reward event fires for that attempt.
        try
        {
            ADTrader.inst.Show(scense, OnVideoReward);
        }
        catch (Exception ex)
        {
            DebugUtils.DebugLog(ex.Message);
        }
    }


    public void ShowBanner()
    {
        DebugUtils.DebugLog("AdSample-ShowBanner");
    }

    public void HideBanner()
    {
    }

    private void OnVideoReward(bool isReward)
    {
        DebugUtils.DebugLog("AdSample-OnVideoReward");
        // true raises OnRewardComplete and false raises OnRewardSkip. In both cases OnRewardClose
        // follows, so close subscribers always run after complete or skip.
        if (isReward)
        {
            //刷新奖励
            if (OnRewardComplete != null)
                OnRewardComplete(this, new EventArgs());
        }
        else
        {
            if (OnRewardSkip != null)
                OnRewardSkip(this, new EventArgs());
        }


        if (OnRewardClose != null)
            OnRewardClose(this, new EventArgs());
    }

    private void InitNativeAd()
    {
        if (_nativeWrapper != null)
        {
            return;
        }
    }

    /// <summary>
    /// A null unit is ignored. Otherwise the wrapper is stored, which makes InitNativeAd return
    /// early, and it is what ShowFBNative passes to FBNativeAd.Show.
    /// </summary>
    void OnShowNative(INativeWrapper unit)
    {
        if (unit == null)
        {
            return;
        }

        _nativeWrapper = unit;

        if (unit.UseCustomUI())
        {
            ShowFBNative();
        }
        else
        {
            AdaptNativeWrapper();
        }
    }


    void ShowFBNative()
    {
        GameObject adPanel = null;
        if (adPanel == null)
        {
            Debug.Log("create ad panel fail");
            return;
        }

        _fbNative = adPanel.GetComponentInChildren<FBNativeAd>();
        _fbNative.Show(_nativeWrapper);
    }

    void AdaptNativeWrapper()
    {
    }
}

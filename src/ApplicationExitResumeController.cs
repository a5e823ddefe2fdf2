/*
 * Persists across scene loads and may show an interstitial ad behind a short break screen when the
 * application regains focus, logging that ad's close and click. OnApplicationFocus(true) leads to
 * ResumeApp, which skips the first focus gain. ResumeApp also skips any resume while
 * ApplicationModel.InAppIngoreFocus or GameServiceOption.Instance.GameserviceUIShow is set, and
 * clears those flags instead. AddInterAdListener sets InAppIngoreFocus before the ad is shown, so
 * the focus return after the ad closes lands in that clearing branch rather than showing another
 * ad. Each frame the audio object follows ApplicationModel.openMusic, and
 * SuccessApplicationExitResume credits a store purchase by its code.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ApplicationExitResumeController : MonoBehaviour
{
    public GameObject audio;
    [SerializeField]
    protected GameObject adBreakPrefab;
    [SerializeField]
    private GameObject Canvas;
    protected GameObject adBreak;
    /// <summary>
    /// The placement label passed to every ad log call from this controller.
    /// </summary>
    string adPos = "resumeApp";

    public void Awake()
    {
        // Starting at 0 means ResumeApp uses up the first focus gain after Awake without showing
        // an ad.
        resumeTime = 0;
        adPos = "resumeApp";
        DontDestroyOnLoad(this);
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    public void AddInterAdListener()
    {
        // Set before the ad shows so that the focus change the ad causes is not treated as a
        // resume; the timestamp records when the ad was requested, in UTC seconds.
        ApplicationModel.InAppIngoreFocus = true; 
        WWGMADManager.Instance.OnInterClose += InterAdClose;
        WWGMADManager.Instance.OnInterClick += InterAdClick;
        ApplicationModel.preAdShowTime = GameUtils.GetUTCCurrentSecondsTimeStamp();
    }

    public void RemoveInterAdListener()
    {
        WWGMADManager.Instance.OnInterClose -= InterAdClose;
        WWGMADManager.Instance.OnInterClick -= InterAdClick;

    }

    public void RemoveInterAdClickListener()
    {
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public virtual void InterAdClose(object sender, EventArgs args)
    {
        StatisticsController.Instance.LogInterAdClose(LogModel.Instance.gametype, LogModel.Instance.gamemode, adPos);
        // Both handlers remove themselves, so AddInterAdListener must be called again before each
        // ad for that ad to be logged.
        WWGMADManager.Instance.OnInterClose -= InterAdClose;
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public virtual void InterAdClick(object sender, EventArgs args)
    {
        StatisticsController.Instance.LogInterAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, adPos);
        // Only the click handler is removed, which leaves the close handler in place to log the
        // close of the same ad.
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    private void PauseAPP()
    {
        DebugUtils.DebugLog("ApplicationExitResume PauseAPP");
    }

    /**
     * 游戏从后台进入前台时，调用此方法显示插屏广告
     */

    int resumeTime = 0;

    private void ResumeApp()
    {
        if (resumeTime == 0)
        {
            resumeTime++;
            return;
        }
        // If either singleton is missing, the resume is ignored and resumeTime stays at 1.
        if (GameServiceOption.Instance == null || LogModel.Instance == null)
        {
            return;
        }
        DebugUtils.DebugLog("ApplicationExitResume gamemodel LogModel.Instance.gametype==="+LogModel.Instance.gametype+ "LogModel.Instance.gamemode==="+LogModel.Instance.gamemode);
        DebugUtils.DebugLog("ApplicationExitResume ApplicationModel.interRewardAdShow===" + ApplicationModel.InAppIngoreFocus);
        if (!ApplicationModel.InAppIngoreFocus && !GameServiceOption.Instance.GameserviceUIShow)
        {
            ApplicationModel.InAppIngoreFocus = false;
            GameServiceOption.Instance.GameserviceUIShow = false;
            // The break screen and ad sequence start only when this call returns true; otherwise
            // nothing is shown.
            if (ApplicationModel.ShowInterAndLog(1.0f, 0, LogModel.Instance.gametype, LogModel.Instance.gamemode, adPos, "main_inter"))
            {
                Canvas.SetActive(true);
                // The break screen is created once under Canvas and reused on later resumes.
                if (!adBreak)
                {
                    adBreak = Instantiate(adBreakPrefab, Canvas.transform);
                }
                adBreak.SetActive(true);
                // The break screen stays visible for 0.7 seconds; then it and the canvas are
                // hidden, the listeners are added and the ad is shown.
                DOTween.Sequence()
                    .AppendInterval(0.7f)
                    .OnComplete(() =>
                    {
                        DebugUtils.DebugLog("ApplicationExitResume showinter");
                        Canvas.SetActive(false);
                        adBreak.SetActive(false);
                        AddInterAdListener();
                        WWGMADManager.Instance.ShowInter("main_inter");
                    });
            }

        }
        else
        {
            // Clearing these flags lets the next focus gain show an ad again.
            ApplicationModel.InAppIngoreFocus = false;
            ApplicationModel.InAppPurchaseClick = false;
            GameServiceOption.Instance.GameserviceUIShow = false;
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        DebugUtils.DebugLog("CheckApplicationExit pauseStatus==" + pauseStatus);
        if (pauseStatus)
        {
            if (Input.GetKey(KeyCode.Home))
            {
                DebugUtils.DebugLog("CheckApplicationExit OnApplicationPause  home keydown");
            }
            PauseAPP();
        }
    }

    /// <summary>
    /// The parameter is true when focus is gained, and that is the only case that counts as a
    /// resume.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        DebugUtils.DebugLog("CheckApplicationExit OnApplicationFocus hasFocus===" + hasFocus);
        if (hasFocus)
        {
            ResumeApp();
        }
    }

    void Start()
    {
    }

    private void Update()
    {
        // Set every frame, so a change to openMusic takes effect on the next Update.
        audio.SetActive(ApplicationModel.openMusic);
    }

    public void SuccessApplicationExitResume(string msg)
    {
        Debug.Log("--------------------------Success3 , msg:" + msg);
        // Codes 1, 2 and 3 give 120, 660 and 3120 stars; any other code is ignored.
        switch (msg)
        {
            case "1":
                LogController.StoreObtainStar("120star", 120);
                StoreController.self.FlyStarEff(120);
                break;
            case "2":
                LogController.StoreObtainStar("660star", 660);
                StoreController.self.FlyStarEff(660);
                break;
            case "3":
                LogController.StoreObtainStar("3120star", 3120);
                StoreController.self.FlyStarEff(3120);
                break;
            default:
                break;


        }
    }
}

/*
 * Drives the home screen. Awake records whether the "main_reward" rewarded ad is ready, then
 * activates the store pushed far offscreen; Start schedules Timer to deactivate it and restore its
 * offset half a second later. OnEnable hides the achievement button and the banner, logs the page,
 * subscribes to special-offer purchases, and picks at most one popup. That popup is the daily
 * check panel when a day has passed and the reward ad was ready, otherwise the unlock-mode panel
 * once the grade threshold is met. Button handlers log an event, play the click sound and open
 * their panel.
 */
using DG.Tweening;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomePageController : GameParentScript
{
    [SerializeField]
    private GameObject store;
    [SerializeField]
    private GameObject StarNumText;
    [SerializeField]
    private GameObject SettingGame;
    [SerializeField]
    private GameObject SPOffer;
    [SerializeField]
    private GameObject Gift;
    [SerializeField]
    private GameObject signPanel;
    [SerializeField]
    private GameObject UnLockMode;
    [SerializeField]
    private GameObject achievementBtn;

    /// <summary>
    /// Awake always overwrites this default; OnEnable, which runs after Awake, reads it to decide
    /// whether the sign panel may open.
    /// </summary>
    public bool rewardAdReady = true;
    public void Awake()
    {
        if (WWGMADManager.Instance.IsRewardAdReady("main_reward"))
        {
            rewardAdReady = true;
        }
        else
        {
            rewardAdReady = false;
        }
        LogController.HomePageRewadAdReady(rewardAdReady);
        store.SetActive(true);
        // An offsetMin x of 10000 moves the store's left edge far off to the right, so it becomes
        // active without being visible; Timer restores it.
        store.transform.GetComponent<RectTransform>().offsetMin = new Vector2(10000f, 0);
    }

    /// <summary>
    /// Maps a message code to a star pack: "1" gives 120, "2" gives 660 and "3" gives 3120, each
    /// logged and then played through FlyStarEff. A null or any other string does nothing.
    /// </summary>
    public void Success3(string msg)
    {
        UnityEngine.Debug.Log("--------------------------Success3 , msg:" + msg);
        if (msg != null)
        {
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
    void Start()
    {
        // Invoke looks the method up by name, so renaming Timer breaks this call silently.
        Invoke("Timer", 0.5f);
    }
    void Timer()
    {
        UnityEngine.Debug.Log(string.Format("Timer3 is up !!! time=${0}", Time.time));
        // Deactivates the store and resets offsetMin to zero, so the next time it opens it appears
        // in place.
        store.SetActive(false);
        store.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // KeyCode.Escape also fires for the Android back button. This passes this object's
            // name and "exitGameUnity", which matches the public handler below.
            ADS.Instance.exitGame(gameObject.name, "exitGameUnity", "0");
        }
    }
    public void exitGameUnity(string msg)
    {
        // Application.Quit is ignored in the Unity Editor.
        Application.Quit();
        ADS.Instance.log("-------exitGameUnity------------");
    }
    public void OnEnableLog()
    {
        LogModel.Instance.SetGiftLevel();
        LogController.HomePageStarLog();
    }

    /// <summary>
    /// Each login handler unsubscribes both handlers, so a single achievement click reacts to
    /// exactly one outcome; on success it opens the achievements UI again.
    /// </summary>
    private void OnUserLoginSuccess()
    {
        GameServiceOption.Instance.ShowAchievementsUI();
        GameServiceOption.OnUserLoginSuccess -= OnUserLoginSuccess;
        GameServiceOption.OnUserLoginFail -= OnUserLoginFail;
        Debug.Log("home page user login success");
    }
    private void OnUserLoginFail()
    {
        GameServiceOption.OnUserLoginSuccess -= OnUserLoginSuccess;
        GameServiceOption.OnUserLoginFail -= OnUserLoginFail;
        Debug.Log("home page user login fail");
        ApplicationModel.InAppIngoreFocus = true;
        NativeUI.Alert("Notice", "Login failed");
    }
    public void OnEnable()
    {
        // The achievement button is hidden every time the page is enabled.
        achievementBtn.SetActive(false);
        HideBanner();
        LogModel.Instance.SetGameTypeMode(SceneManager.GetActiveScene().name);
        OnEnableLog();
        ApplicationModel.OnSPOfferPurchased += RefreshSPOfferBtn;
        //签到PopWindow界面激活,优先激活
        if (SignPanelChange()&& rewardAdReady)
        {
            // SignPanelChange is evaluated before rewardAdReady, so it always runs and sets the
            // panel's InPage even when the panel then stays closed.
            signPanel.SetActive(true);
        }
        else
        {
            // The unlock popup is only considered when the sign panel was not opened, so the two
            // never appear together.
            LevelPanelChange();
        }
    }

    private void LevelPanelChange()
    {
        // Shown once the current grade reaches ChallengUnlockGrade, unless UnlockGradePop is
        // already true.
        if (ApplicationModel.CurrentGrade >= GameFinalData.ChallengUnlockGrade&&ApplicationModel.UnlockGradePop==false)
        {
            UnLockMode.SetActive(true);
        }
    }



    private bool SignPanelChange()
    {
        bool change = false;
        // A result of 0 (already checked today) leaves change false; 1 or more marks the panel as
        // opened from the home page.
        int num = ApplicationModel.DaySinceLastDailyCheck();
        if (num>0)
        {
            change = true;
            signPanel.GetComponent<DailyCheckController>().InPage = DailyCheckController.Page.HOME;
        }
        return change;

    }
    public void OnDisable()
    {
        // Pairs with the subscription in OnEnable, so disabled pages don't refresh the button.
        ApplicationModel.OnSPOfferPurchased -= RefreshSPOfferBtn;
    }
    public void OnSPOfferBtnClick()
    {
        if (!ApplicationModel.currSPOffer.purchased)
        {
            StatisticsController.Instance.LogEvent("home_sp_offer_click");
            SPOffer.SetActive(true);
        }
        else
        {
            NativeUI.Alert("Sorry", "Specifical offer sold out");
        }
    }

    public void RefreshSPOfferBtn()
    {
        // Child 0 is shown only when an offer exists and is unpurchased; a null offer hides it.
        if (ApplicationModel.currSPOffer != null && !ApplicationModel.currSPOffer.purchased)
        {
            SPOffer.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            SPOffer.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void OnStarStoreBtnClick()
    {
        StatisticsController.Instance.LogEvent("home_star_click");
        // storeOrigin records which button opened the store, "home_star" here and "home_sp_cart"
        // in OnStoreBtnClick.
        LogModel.Instance.storeOrigin = "home_star";
        MusicController.PlaySoundByName("button");
        store.SetActive(true);
    }

    public void OnStoreBtnClick()
    {
        UnityEngine.Debug.Log("------------------------OnStoreBtnClick");
        StatisticsController.Instance.LogEvent("home_sp_cart_click");
        LogModel.Instance.storeOrigin = "home_sp_cart";
        MusicController.PlaySoundByName("button");
        store.SetActive(true);
    }

    public void OnSettingButtonClick()
    {
        StatisticsController.Instance.LogEvent("home_setting_click");
        MusicController.PlaySoundByName("button");
        SettingGame.SetActive(true);
    }

    public void OnAchievementBtnClick() {
        // Subscribes before showing the UI; OnUserLoginSuccess and OnUserLoginFail remove both
        // handlers once either outcome arrives.
        GameServiceOption.OnUserLoginSuccess += OnUserLoginSuccess;
        GameServiceOption.OnUserLoginFail += OnUserLoginFail;
        StatisticsController.Instance.LogEvent("home_achievement_click");
        MusicController.PlaySoundByName("button");
        GameServiceOption.Instance.ShowAchievementsUI();
    }
}

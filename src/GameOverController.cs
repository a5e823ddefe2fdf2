/*
 * Drives the game-over screen. On enable it slides in from the right and credits the round's
 * stars, then goes through an optional network tip, an optional daily sign panel, the native ad
 * and the grade prompt. The replay, home, share and store buttons all check the inherited
 * clickable flag. OnEnable clears that flag, and tryToUnlockBtn, started from OnEnableSignOption,
 * sets it back. Replay and home record interRestart so the inherited interstitial click and close
 * handlers log the right position. OnDisable clears the round's star reward so the next game over
 * starts from zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using EasyMobile;
public class GameOverController : GameParentScript
{
	[SerializeField]
	protected GameObject CurrentScore;

	[SerializeField]
	protected GameObject HighScore;

	[SerializeField]
	protected GameObject starNum;

	[SerializeField]
	protected GameObject store;

	[SerializeField]
	protected GameObject sharePage;

	[SerializeField]
	protected GameObject rewardStarPanel;

	[SerializeField]
	protected GameObject NativePanel;

	[SerializeField]
	protected GameObject noNativeAd;

	[SerializeField]
	protected GameObject stageText;

	public Text stageText2;

	[SerializeField]
	protected GameObject networkTips;

	/// <summary>
	/// Stars credited this round, copied from ApplicationModel.addStar and zeroed again in
	/// OnDisable.
	/// </summary>
	protected int addStar;

	protected int playtime;

	/// <summary>
	/// Result of CheckShowNative, taken in PopReturnGame before ShowNative reads it.
	/// </summary>
	private bool canShowNative;

	[SerializeField]
	private GradeController gradeController;

	[SerializeField]
	private GameObject signPanel;

	/// <summary>
	/// True after the replay button and false after the home button; the interstitial handlers use
	/// it to pick the logged ad position and, on close, the scene to load.
	/// </summary>
	private bool interRestart;

	private Texture2D text2dForShare;

	/// <summary>
	/// Shows the stored high score and picks the play count for the current mode by comparing scene
	/// names; a scene matching none of the four checks leaves playtime unchanged.
	/// </summary>
	public void GameOverEnable()
	{
		HighScore.GetComponent<TextMeshProUGUI>().text = string.Empty + ApplicationModel.HighScore;
		if (LogModel.Instance.sceneName == GameFinalData.LapsSceneName)
		{
			this.playtime = ApplicationModel.LapsPlayTime;
		}
		if (LogModel.Instance.sceneName == GameFinalData.RingsSceneName)
		{
			this.playtime = ApplicationModel.RingsPlayTime;
		}
		if (LogModel.Instance.sceneName == GameFinalData.CubesSceneName)
		{
			this.playtime = ApplicationModel.CubesPlayTime;
		}
		if (LogModel.Instance.sceneName == GameFinalData.ColorPopsSceneName)
		{
			this.playtime = ApplicationModel.PopsPlayTime;
		}
	}

	/// <summary>
	/// Shows or hides the native ad according to canShowNative, so it must run after
	/// CheckShowNative; when DaySinceLastDailyCheck is positive it also counts this game toward
	/// SignConditionPlayTime.
	/// </summary>
	public void GradePanelAndSinePanelActive()
	{
		ShowNative();
		if (ApplicationModel.DaySinceLastDailyCheck() > 0)
		{
			ApplicationModel.SignConditionPlayTime++;
		}
	}

	public void NativeAdClick(object sender, EventArgs args)
	{
		StatisticsController.Instance.LogNativeAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.nativeGameOver);
		// Unsubscribes itself so one subscription logs at most one click; OnDisable also
		// unsubscribes when no click came.
		WWGMADManager.Instance.OnNativeClick -= NativeAdClick;
	}

	public void ShowNative()
	{
		if (this.canShowNative)
		{
			DebugUtils.DebugLog("gameover show native ad");
			this.NativePanel.SetActive(true);
			this.noNativeAd.SetActive(false);
			StatisticsController.Instance.LogNativeAdShow(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.nativeGameOver);
			WWGMADManager.Instance.ShowNative(this.NativePanel);
			
		}
		else
		{
			this.NativePanel.SetActive(false);
			this.noNativeAd.SetActive(false);
		}
	}

	public bool CheckShowNative()
	{
		bool result = false;
		Vector3 localPosition = this.NativePanel.transform.localPosition;
		// With ads removed the result stays false and no readiness is logged.
		if (!WWGMADManager.Instance.AdRemoved)
		{
			if (WWGMADManager.Instance.IsNativeAdReady())
			{
				StatisticsController.Instance.LogNativeAdException(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.nativeGameOver, true, "main_reward");
				result = true;
				// This subscription is undone by NativeAdClick or by OnDisable.
				WWGMADManager.Instance.OnNativeClick += NativeAdClick;
			}
			else
			{
				StatisticsController.Instance.LogNativeAdException(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.nativeGameOver, false, "main_reward");
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Sets clickable back to true every two seconds for as long as this object stays active, so a
	/// button handler that cleared it cannot leave the screen locked.
	/// </summary>
	protected IEnumerator tryToUnlockBtn()
	{
		while (true)
		{
			clickable = true;
			yield return new WaitForSeconds(2f);
			yield return null;
		}
	}

	public void PopReturnGame()
	{
		// Order matters: canShowNative must be set before GradePanelAndSinePanelActive calls
		// ShowNative.
		canShowNative = this.CheckShowNative();
		LogController.GameOverIn(this.canShowNative);
		base.StartCoroutine(this.WaitGradePop());
		this.GradePanelAndSinePanelActive();
	}

	/// <summary>
	/// Holds the grade prompt until the flying-star panel deactivates itself at the end of its
	/// animation; if the panel is already inactive, the prompt opens on the first step.
	/// </summary>
	public IEnumerator WaitGradePop()
	{
		while (this.rewardStarPanel.activeInHierarchy)
		{
			yield return null;
		}
		this.gradeController.GradeOption();
		yield break;
	}

	public Tween BgDoMoveIn()
	{
		float width = base.GetComponent<RectTransform>().rect.width;
		Vector3 localPosition = base.transform.localPosition;
		// Keeps y and z and tweens x to 0 over half a second, ending the slide that OnEnable's
		// off-screen placement starts.
		Vector3 endValue = new Vector3(0f, localPosition.y, localPosition.z);
		return base.transform.DOLocalMove(endValue, 0.5f, false);
	}

	private void OnEnable()
	{
		clickable = false;
		float width = base.GetComponent<RectTransform>().rect.width;
		Vector3 localPosition = base.transform.localPosition;
		// Parks the panel past the right edge: screenW 1080 and width 800 put its x at 1480 before
		// BgDoMoveIn moves it to 0.
		base.transform.localPosition = new Vector3(ApplicationModel.screenW + width / 2f, localPosition.y, localPosition.z);
		WWGMADManager.Instance.HideBanner();
		this.stageText2.gameObject.SetActive(true);
		this.stageText2.text = "阶段 " + ApplicationModel.Stage;
		// Counts each game over once, when the screen appears.
		ApplicationModel.GamePlayTime++;
		// After this call StarNum already includes this round's stars, so the counter text written
		// below shows the new total.
		this.AddGameOverStar();
		this.CurrentScore.GetComponent<TextMeshProUGUI>().text = string.Empty + ApplicationModel.Score;
		this.starNum.GetComponent<TextMeshProUGUI>().text = string.Empty + ApplicationModel.StarNum;
		this.GameOverEnable();
		this.BgDoMoveIn().OnComplete(delegate
		{
			// With the network closed, the tips open once a day; their close carries on the flow.
			if (CheckInternetOption.GetInstance().NetWorkISClose() && ApplicationModel.DailyNetworkTipsPops.time < 1)
			{
				ApplicationModel.ResetDailyNetworkTipsPop();
				networkTips.GetComponent<NetworkTipsController>().gameOverController = this;
				networkTips.SetActive(true);
			}
			else
			{
				OnEnableSignOption(true);
			}
		});
	}

	/// <summary>
	/// Credits the stars this round earned (ApplicationModel.addStar, doubled when the video was
	/// watched) and flies them to the counter, which counts up to the new total.
	/// </summary>
	private void AddGameOverStar()
	{
		this.addStar = ApplicationModel.addStar;
		// Nothing earned means no log and no flying-star panel.
		if (this.addStar <= 0)
		{
			return;
		}
		// The total is raised here at once; the animation only counts the display up to it.
		ApplicationModel.StarNum += this.addStar;
		LogController.GameOverObtainStarEvent(this.addStar, LogModel.Instance.gametype, LogModel.Instance.gamemode);
		GameOverFlyStarCon flyStarCon = this.rewardStarPanel.GetComponent<GameOverFlyStarCon>();
		// Both fields are set before SetActive(true) because the panel's OnEnable reads them to
		// start its animation.
		flyStarCon.addStarNumInt = this.addStar;
		flyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.GAME_OVER;
		this.rewardStarPanel.SetActive(true);
	}

	public void OnEnableSignOption(bool networktipInvoke)
	{
		if (!UnlockAchievementController.Instance.IsAcUnlock())
		{
			UnlockAchievementController.Instance.UnLockAchievement(networktipInvoke);
		}
		StartCoroutine(this.tryToUnlockBtn());
		clickable = true;
		// The sign panel opens only when a day has passed since the last check and a reward video
		// is ready; otherwise the flow goes straight to the native ad and the grade prompt.
		if (SignPanelChange() && WWGMADManager.Instance.IsRewardAdReady("main_reward"))
		{
			signPanel.SetActive(true);
			// Marks the page so the daily check knows it was opened from game over.
			signPanel.GetComponent<DailyCheckController>().InPage = DailyCheckController.Page.GAMEOVER;
		}
		else
		{
			PopReturnGame();
		}
		
	}

	/// <summary>
	/// True only when DaySinceLastDailyCheck is positive; zero or a negative value gives false.
	/// </summary>
	private bool SignPanelChange()
	{
		bool result = false;
		int num = ApplicationModel.DaySinceLastDailyCheck();
		if (num > 0)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Clears the round's reward so a later game over without new stars credits nothing, and drops
	/// the native click subscription.
	/// </summary>
	public void OnDisable()
	{
		clickable = true;
		WWGMADManager.Instance.OnNativeClick -= NativeAdClick;
		ApplicationModel.gameOverAddStarDouble = false;
		ApplicationModel.addStar = 0;
		this.addStar = 0;
	}

	public override void InterAdClick(object sender, EventArgs args)
	{
		// interRestart was set by the button that led to this interstitial.
		if (this.interRestart)
		{
			StatisticsController.Instance.LogInterAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.interOverReplay);
		}
		else
		{
			StatisticsController.Instance.LogInterAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.interOverHome);
		}
		base.RemoveInterAdClickListener();
	}

	public override void InterAdClose(object sender, EventArgs args)
	{
		// Listeners are removed before the scene load, which replays the level or returns home
		// depending on interRestart.
		base.RemoveInterAdListener();
		if (this.interRestart)
		{
			StatisticsController.Instance.LogInterAdClose(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.interOverReplay);
			LoadSceneUtils.GetInstance().LoadAync(LogModel.Instance.sceneName);
		}
		else
		{
			StatisticsController.Instance.LogInterAdClose(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.interOverHome);
			LoadSceneUtils.GetInstance().LoadAync("Home");
		}
	}

	public void ReStartGameButtonClick()
	{
		// Clearing clickable blocks repeat taps until tryToUnlockBtn sets it again.
		if (!clickable)
		{
			return;
		}
		clickable = false;
		this.interRestart = true;
		this.HideNative();

		LogController.GameOverRePlayClick();
		// Time spent in this scene, read before the reload resets it and passed to the matching
		// mode's model.
		float timeSinceLevelLoad = Time.timeSinceLevelLoad;
		MusicController.PlaySoundByName("button");
		// Each mode is matched by scene name; the match records the time without a home visit and
		// raises its play count, which GameOverEnable reads on the next game over.
		if (LogModel.Instance.sceneName == GameFinalData.LapsSceneName)
		{
			ApplicationLapsModel.addPlayLapsTimeNotBackHome(timeSinceLevelLoad);
			ApplicationModel.LapsPlayTime++;
		}
		if (LogModel.Instance.sceneName == GameFinalData.RingsSceneName)
		{
			ApplicationRingModel.addPlayRingsTimeNotBackHome(timeSinceLevelLoad);
			ApplicationModel.RingsPlayTime++;
		}
		if (LogModel.Instance.sceneName == GameFinalData.CubesSceneName)
		{
			ApplicationCubesModel.addPlayCubesTimeNotBackHome(timeSinceLevelLoad);
			ApplicationModel.CubesPlayTime++;
		}
		if (LogModel.Instance.sceneName == GameFinalData.ColorPopsSceneName)
		{
			PopsApplicationModel.addPlayPopsTimeNotBackHome(timeSinceLevelLoad);
			ApplicationModel.PopsPlayTime++;
		}
		if (LogModel.Instance.sceneName == GameFinalData.Color3MatchSceneName)
		{
			DualMatchApplicationModel.addPlay3MatchTimeNotBackHome(timeSinceLevelLoad);
			ApplicationModel.DualMatchPlayTime++;
		}
		// Records the replay ad position in LogModel before the scene reloads.
		LogModel.Instance.adPos = LogModel.Instance.adPosition.interOverReplay;
		SceneManager.LoadScene(LogModel.Instance.sceneName);
	}

	public void HomeButtonClick()
	{
		if (!clickable)
		{
			return;
		}
		clickable = false;
		this.interRestart = false;
		this.HideNative();

		MusicController.PlaySoundByName("button");
		float timeSinceLevelLoad = Time.timeSinceLevelLoad;
		LogController.GameOverHomeClick();
		// Going home logs the session length as a drop-out time instead of adding it to the mode's
		// play time.
		LogController.LogGameTypeDropOutTime(timeSinceLevelLoad, LogModel.Instance.sceneName);
		LoadSceneUtils.GetInstance().LoadAync("Home");
	}

	public void OnShareBtnClick()
	{
		if (!clickable)
		{
			return;
		}
		this.HideNative();
		LogController.GameOverShareClick();
		this.sharePage.SetActive(true);
		// The capture waits for the end of the frame, so the share page activated above is
		// rendered first.
		StartCoroutine(captureScreenShot());
	}

	public void OnNoNativeAdClick()
	{
		if (!clickable)
		{
			return;
		}
		LogController.GameOverNoNativeShareClick();
		this.sharePage.SetActive(true);
		StartCoroutine(captureScreenShot());
	}

	protected IEnumerator captureScreenShot(){
		// Capturing after WaitForEndOfFrame reads a fully rendered frame.
		yield return new WaitForEndOfFrame();
		text2dForShare = Sharing.CaptureScreenshot();
		Sharing.ShareTexture2D(text2dForShare,"High Score", "I have got 1000 score in this game ", string.Empty);
		// The share page stays up for two seconds after sharing starts, then hides.
		yield return new WaitForSeconds(2.0f);
		sharePage.SetActive(false);
	}

	public void ShoppingButtonClick()
	{
		if (!clickable)
		{
			return;
		}
		MusicController.PlaySoundByName("button");
		this.HideNative();
		LogController.GameOverSpCartClick();
		// Set before the store is activated, so the store sees where it was opened from.
		this.SetOpenStorePage();
		this.store.SetActive(true);
	}


	//点击游戏结束界面顶部星星UI
	public void OnStarBtnClick()
	{
		if (!clickable)
		{
			return;
		}
		MusicController.PlaySoundByName("button");
		HideNative();
		LogController.GameOverStarBtnClick();
		// Same order as the shopping button: the store's opening page is set before activation.
		SetOpenStorePage();
		this.store.SetActive(true);
	}

	public void SetOpenStorePage()
	{
		StoreController component = this.store.GetComponent<StoreController>();
		component.openStorePage = StoreController.OpenStorePage.GAMEOVER;
	}

	/// <summary>
	/// Hides the ad through the manager and hides both panels; the replay, home, share and store
	/// buttons call it before leaving or covering the screen.
	/// </summary>
	public void HideNative()
	{
		WWGMADManager.Instance.HideNative();
		this.NativePanel.SetActive(false);
		this.noNativeAd.SetActive(false);
	}
	void Update(){
	 }
}

/*
 * Offers a star gift on the game-over screen for watching a reward video. The button asks ADS for
 * a video, passing this object's name and a callback method name. On a "success" callback, it
 * shows the main reward ad if that ad is ready and the unloaded-ad warning if not. When that ad
 * closes after completing, GameFinalData.GameOverGiftStar is added to the total, the gift UI
 * hides, and the shared flying-star panel animates the gain.
 */
using System;
using DG.Tweening;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class GameOverGiftController : GameParentScript
{
	[SerializeField]
	private GameObject overGift;

	[SerializeField]
	private GameObject rewardStarPanel;

	[SerializeField]
	private GameObject over_foguang2;

	[SerializeField]
	private GameObject warningBg;

	[SerializeField]
	private GameObject desc;

	[SerializeField]
	private GameObject overgiftbtn;

	[SerializeField]
	private GameObject videoIcon;

	[SerializeField]
	private GameOverController gameOverController;

	/// <summary>
	/// Handle of the glow rotation coroutine started in OnEnable.
	/// </summary>
	protected Coroutine fuguangCor;

	public void OnOverGiftBtnClick()
	{
		if (!clickable) {
			return;
		}
		ADS.Instance.showVideoADS(gameObject.name,"CallBack_OnOverGiftBtnClick","7");
	}
	public void CallBack_OnOverGiftBtnClick(string msg){
		// Any message other than exactly "success", including null, ends the flow here.
		if (msg == null || !"success".Equals(msg)) {
			return;
		}
		LogController.GameOverGiftClick();
		if (LogController.CheckRewardAdReadyLog(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift, "main_reward"))
		{
			// Buttons stay locked until RewardAdClose reopens them.
			this.clickable = false;
			this.warningBg.SetActive(false);
			this.AddRewardListener();
			// The game-over native ad is hidden before the video plays.
			this.gameOverController.HideNative();
			WWGMADManager.Instance.ShowRewardVideo("main_reward");
			StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
		}
		else
		{
			LogController.GameOverGiftResult(LogModel.Instance.adResultStatus.unload);
			this.warningBg.GetComponent<AdUnLoadWarningCon>().ChangeWarningBg();
		}
	}

	public override void RewardAdClick(object sender, EventArgs args)
	{
		base.RewardAdClick(sender, args);
		StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
		// Unsubscribes after the first click so one video logs one click.
		WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
	}

	public override void RewardAdClose(object sender, EventArgs args){
		// Reopened on every close, whether the video completed or not.
		clickable = true;
		base.RewardAdClose (sender, args);
		base.RemoveRewardListener ();
		if (this.rewardComplete) {
			GameOverFlyStarCon component = this.rewardStarPanel.GetComponent<GameOverFlyStarCon> ();
			component.addStarNumInt = GameFinalData.GameOverGiftStar;
			// The total and the panel fields are set before SetActive(true), because the panel's
			// OnEnable starts its animation from them.
			ApplicationModel.StarNum += GameFinalData.GameOverGiftStar;
			LogController.ObtainPluseStarLog (LogModel.Instance.gametype + "_" + LogModel.Instance.gamemode + "_game_over_gift", "game_over_gift", GameFinalData.GameOverGiftStar);
			component.rewardStarType = GameOverFlyStarCon.RewardStarType.GAME_OVER;
			StatisticsController.Instance.LogRewardAdComplete (LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
			LogController.GameOverGiftResult (LogModel.Instance.adResultStatus.complete);
			// The gift UI hides so it cannot be claimed again until OnEnable shows it.
			this.overGift.SetActive (false);
			this.desc.SetActive (false);
			this.overgiftbtn.SetActive (false);
			this.rewardStarPanel.SetActive (true);
		} else {
			StatisticsController.Instance.LogRewardAdInterrupt (LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
			LogController.GameOverGiftResult(LogModel.Instance.adResultStatus.interrupt);
		}
		// Reset so the next video starts as not completed.
		this.rewardComplete = false;
	}

	public void OnEnable()
	{
		// The video icon shows only when the ready reward platform is reported as "facebook".
		if(WWGMADManager.Instance.Readyplatform("reward") == "facebook"){
			videoIcon.SetActive(true);
		}else{
			videoIcon.SetActive(false);
		}
		this.overGift.SetActive(true);
		this.desc.SetActive(true);
		this.overgiftbtn.SetActive(true);
		this.fuguangCor = base.StartCoroutine(GameUtils.GameObjectRotate(this.over_foguang2, 0.05f, 3));
	}

	private void Start()
	{
	}

	private void Update()
	{
	}



}

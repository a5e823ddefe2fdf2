/*
 * Drives the stage gift box: stars that fly into the box fill its gauge, and reaching the target
 * count offers a rewarded-ad popup. StageFlyStarEndBoxOption animates each arrival and calls
 * PopStageBoxPop once boxStage reaches getGifStage. When the rewarded ad closes, RewardAdClose
 * either grants 15 stars and resets the box to a target of 3, or leaves the box clickable and
 * returns to play.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

// 奖励

public class BaseStageController : GameParentScript{

	[SerializeField]
	public PlayController playController;

	[SerializeField]
	GameObject stageBoxPop;

	[SerializeField]
	public GameObject stageboxBomb;

	[SerializeField]
	public Image stageboxable;

	protected GameObject stageStarFly;

	[SerializeField]
	public GameObject stageBox;
	[SerializeField]
	public GameObject starEff;
	[SerializeField]
	public GameObject starfull;

	// 收集星星获得星星弹出界面
	[SerializeField]
	public GameObject rewardStarPanel;

	public int boxStage=0;

	public int getGifStage;
	public	Sequence flyStarSequence;
	public Sequence flyEndSequence;

	public Coroutine flayStarCoroutine;

	public bool stageBoxClickable= false;

	protected float preVideoSinceTime;
	protected float durationVideoTime;

	/// <summary>
	/// Does nothing after game over, while playController.stageBoxPopTime is above zero, or when
	/// ApplicationModel.AdShowCheckTime fails. Ad readiness is logged even when no ad is ready, but
	/// only a ready ad pauses play and opens the popup.
	/// </summary>
	public virtual void PopStageBoxPop(){
		if (playController.gameover||playController.stageBoxPopTime>0 || !ApplicationModel.AdShowCheckTime()) {
			return;
		}
		bool isAbleShowReward =false;
		if ( LogController.CheckRewardAdReadyLog(
			LogModel.Instance.gametype, 
			LogModel.Instance.gamemode, 
			LogModel.Instance.adPosition.stageBoxPop,
			"main_reward")) {
			isAbleShowReward = true;
		} 
		LogController.StageBoxPopRewardReady(isAbleShowReward);
		if (isAbleShowReward) {
			ApplicationModel. CountForShowStageBoxPop = 0;
            playController.PauseFun();
            playController.stageBoxPopTime++;
            stageBoxPop.SetActive(true);
		}
	}
	public void StageFlyStarEndBoxOption(GameObject stageStarFly)
	{
		// Multiplying by 1f forces float division: boxStage 2 of getGifStage 3 gives a fill of
		// about 0.67, where integer division would give 0.
		float value = boxStage/(getGifStage*1f);
		stageboxBomb.SetActive(true);
		stageboxBomb.GetComponent<ParticleSystem>().Play();

        MusicController.PlaySoundByName("stagecollectstar");
		flyEndSequence = DOTween.Sequence();
		flyEndSequence.stringId = "flyEndSequence";
		// The fill and the shrinking star run together for 0.5s. While boxStage has not passed the
		// target, the box also grows to 1.2 alongside them and returns to 1 once they finish.
		flyEndSequence.Append(stageboxable.DOFillAmount(value, 0.5f))
			.Join(stageStarFly.transform.DOScale(0, 0.5f));
		if (boxStage <= getGifStage) {
			flyEndSequence.Join(stageBox.transform.DOScale(1.2f, 0.3f));
			flyEndSequence.Append(stageBox.transform.DOScale(1f, 0.3f));
		}
		flyEndSequence.OnComplete (() => {
			stageboxBomb.SetActive(false);
			stageStarFly.GetComponent<StageFlyController>().Destory();
			// This clears only the lambda's captured parameter, which shadows the stageStarFly
			// field.
			stageStarFly = null;
			// Reaching the target exactly also starts the box effects, while going past it replays
			// only the full-star animation. Both cases make the box clickable and try the popup.
			if (boxStage == getGifStage) {
				stageBoxClickable = true;
				starEff.SetActive(true);
				starfull.SetActive(true);
				stageBox.GetComponent<Animator>().enabled = true;
				starfull.GetComponent<Animator>().enabled = true;
				starfull.GetComponent<Animator>().Play("play",0,0);
				PopStageBoxPop();
           } else if (boxStage > getGifStage) {
				starfull.GetComponent<Animator>().enabled = true;
				starfull.GetComponent<Animator>().Play("play",0,0);
				stageBoxClickable = true;
				PopStageBoxPop();
			}
			flyEndSequence = null;

		});
		// Runs as soon as the sequence is built, not when it completes.
		flayStarCoroutine = null;
	}
	public void  RewardAdCompleteOption()
	{
		DebugUtils.DebugLog ("reward stage RewardAdComplete");
		// Progress goes back to 0 of 3 and the box visuals are reset before the 15 reward stars
		// are granted.
		boxStage = 0;
		getGifStage = 3;
		stageBoxClickable = false;
		stageboxable.fillAmount = 0;
		starEff.SetActive (false);
		stageBox.transform.localScale = Vector3.one;
		stageBox.transform.localPosition = Vector3.zero;
		starfull.SetActive (false);
		stageBox.GetComponent<Animator> ().enabled = false;
		starfull.GetComponent<Animator> ().enabled = false;
		FlyStarEff (15);

	}

	/// <summary>
	/// The stars are added to ApplicationModel.StarNum at once; the panel is only told the amount
	/// and the source so it can animate the gain.
	/// </summary>
	private void  FlyStarEff(int starCnt)
	{		
		int preNum = ApplicationModel.StarNum;
		ApplicationModel.StarNum = ApplicationModel.StarNum +starCnt;
        GameOverFlyStarCon gameOverFlyStarCon = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.STAGEGIFT;
        gameOverFlyStarCon.addStarNumInt = starCnt;
        starCnt = 0;
		rewardStarPanel.SetActive(true);
	}

	public override void RewardAdClose (object sender, EventArgs args)
	{
		base.RewardAdClose (sender, args);
		// preVideoSinceTime is set elsewhere; this gives the level time elapsed since that mark.
		durationVideoTime = Time.timeSinceLevelLoad -preVideoSinceTime;
		DebugUtils.DebugLog ("stage voidd RewardAdClose");
		RemoveRewardListener ();
		if (rewardComplete) {
			StatisticsController.Instance.LogRewardAdComplete (
				LogModel.Instance.gametype, 
				LogModel.Instance.gamemode, 
				LogModel.Instance.adPosition.stage); 
			RewardAdCompleteOption ();
			LogController.StageGiftResult(LogModel.Instance.adResultStatus.complete, ApplicationModel.Stage);
			LogController.PlayStageGiftObtionStar(15,LogModel.Instance.gametype, LogModel.Instance.gamemode);

		} else {
			DebugUtils.DebugLog ("reward stage RewardAdSkiped");
			// An unfinished ad leaves the box clickable so the reward can be tried again.
			stageBoxClickable = true;
			StatisticsController.Instance.LogRewardAdInterrupt (
				LogModel.Instance.gametype, 
				LogModel.Instance.gamemode, 
				LogModel.Instance.adPosition.stage);
			LogController.StageGiftResult(LogModel.Instance.adResultStatus.interrupt, ApplicationModel.Stage);
			playController.BackGameOption ();
		}
		// Reset so the next ad starts as not completed.
		rewardComplete = false;
	} 
	public override void RewardAdClick (object sender, EventArgs args)
	{
		base.RewardAdClick (sender, args);
		DebugUtils.DebugLog ("reward stage RewardAdClick");
		StatisticsController.Instance.LogRewardAdClick (
			LogModel.Instance.gametype, 
			LogModel.Instance.gamemode, 
			LogModel.Instance.adPosition.stage);
		// Unsubscribing on the first click means later clicks are not logged until a new
		// subscription is made.
		WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
	} 

}

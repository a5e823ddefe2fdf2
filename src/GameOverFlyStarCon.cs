/*
 * Animates a star reward. Copies of a reward star spin, then fly one after another to a star icon,
 * and each landing steps the counter text up until it shows ApplicationModel.StarNum, which
 * callers have already raised. OnEnable picks the icon, counter and reward star from FlyStarModel
 * by rewardStarType, so callers must set rewardStarType and addStarNumInt before activating the
 * object. When the whole sequence ends, the copies are destroyed and the object deactivates
 * itself; for PLAYSTORE and STAGEGIFT, the play controller's BackGameOption runs first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using ModelPool;
using TMPro;
public class GameOverFlyStarCon : MonoBehaviour
{
	public enum RewardStarType
	{
		SING = 1,
		GRADE,
		GAME_OVER,
		HOME,
		PLAYSTORE,
		OVERSTORE,
		HOMESTORE,
		STAGEGIFT,
		LEVELSTORE
	}
	
	public enum StarImgPos
	{
		TOP = 1,
		CENTER,
		BUTTOM
	}

	[SerializeField]
	private FlyStarModel flyStarModel;

	private GameObject starImage;
	private GameObject starNum;

	private GameObject rewardStar;
	private List<GameObject> rewardStarList;

	protected Dictionary<string, Vector3> oriPosDictionary = new Dictionary<string, Vector3>();

	public int addStarNumInt;

	public GameOverFlyStarCon.RewardStarType rewardStarType = GameOverFlyStarCon.RewardStarType.GAME_OVER;
	public GameOverFlyStarCon.StarImgPos starImagePos = GameOverFlyStarCon.StarImgPos.TOP;

	void Start()
	{
		
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		DebugUtils.DebugLog("rewardStarType==============================" + this.rewardStarType);
		// PLAYSTORE and STAGEGIFT use the play screen's icon and counter, LEVELSTORE the level
		// screen's, and every other type the top bar's; all three branches use the top reward
		// star.
		if (this.rewardStarType == GameOverFlyStarCon.RewardStarType.PLAYSTORE 
			|| this.rewardStarType == GameOverFlyStarCon.RewardStarType.STAGEGIFT)
		{
			this.starImagePos = GameOverFlyStarCon.StarImgPos.TOP;
			this.starImage = this.flyStarModel.playStarImg;
			this.starNum = this.flyStarModel.playStarNum;
			this.rewardStar = this.flyStarModel.topRewardStar;
		}
		else if (this.rewardStarType == GameOverFlyStarCon.RewardStarType.LEVELSTORE)
		{
			this.starImagePos = GameOverFlyStarCon.StarImgPos.TOP;
			this.starImage = this.flyStarModel.levelStarImg;
			this.starNum = this.flyStarModel.levelStarNum;
			this.rewardStar = this.flyStarModel.topRewardStar;
		}
		else
		{
			this.starImagePos = GameOverFlyStarCon.StarImgPos.TOP;
			this.starImage = this.flyStarModel.topStarImg;
			this.starNum = this.flyStarModel.topStarNum;
			this.rewardStar = this.flyStarModel.topRewardStar;
		}
		// SaveUIOriInfo runs before any tween moves the UI.
		this.flyStarModel.SaveUIOriInfo();
		this.AddStarTween(this.addStarNumInt);
	}

	public void AddStarTween(int addStar)
	{
		this.rewardStar.SetActive(false);
		Vector3 oriStarImagePos = this.starImage.transform.position;
		Vector3 localStarBtnPos = this.rewardStar.transform.localPosition;
		// Sets how many stars fly, main star included: up to 5 gives 3, up to 10 gives 4, up to 29
		// gives 5, and 30 or more gives 6.
		int rewardStarStarNum = 1;
		if (addStar <= 2)
		{
			rewardStarStarNum = addStar;
		}
		if (addStar <= 5)
		{
			rewardStarStarNum = 3;
		}
		else if (addStar <= 10)
		{
			rewardStarStarNum = 4;
		}
		else if (addStar <= 20)
		{
			rewardStarStarNum = 5;
		}
		else if (addStar < 30)
		{
			rewardStarStarNum = 5;
		}
		else if (addStar >= 30)
		{
			rewardStarStarNum = 6;
		}
		float intervalDuration = 0.2f;
		if (rewardStarStarNum == 15)
		{
			intervalDuration = 0.2f;
		}
		if (rewardStarStarNum == 20)
		{
			intervalDuration = 0.1f;
		}
		DG.Tweening.Sequence sequence = DOTween.Sequence();
		// Phase one: the main star and every copy joined in the loop below spin a full turn
		// together for 0.5 s.
		sequence.Append(this.rewardStar.transform.DORotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.WorldAxisAdd));
		List<GameObject> rewardStarList = new List<GameObject>();
		for (int i = 0; i < rewardStarStarNum - 1; i++)
		{
			int jitterX = UnityEngine.Random.Range(-120, 120);
			int jitterY = UnityEngine.Random.Range(-30, 60);
			GameObject starCopy = UnityEngine.Object.Instantiate<GameObject>(this.flyStarModel.rewardStarPrefab, this.rewardStar.transform.parent);
			// Copies alternate sides, with i = 0 offset by +10 in x and y and i = 1 offset by -11
			// in x and -10 in y; random jitter then scatters them.
			starCopy.transform.localPosition = new Vector3(localStarBtnPos.x + (10f + i) * Mathf.Pow(-1f, i) + jitterX, localStarBtnPos.y + 10f * Mathf.Pow(-1f, i) + jitterY, localStarBtnPos.z);
			rewardStarList.Add(starCopy);
			sequence.Join(starCopy.transform.DORotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.WorldAxisAdd));
		}
		this.rewardStar.SetActive(true);
		TextMeshProUGUI startNumText = this.starNum.GetComponent<TextMeshProUGUI>();
		// Share per landing, rounded up: addStar 7 with 4 stars gives ceil(7 / 5) = 2.
		int singleAddStar = (int)Mathf.Ceil((float)addStar / (float)(rewardStarStarNum + 1));
		int listCount = rewardStarList.Count;
		// Phase two: the main star turns, grows to full scale and moves to the icon in 0.5 s, so
		// it lands first.
		sequence.Append(this.rewardStar.transform.DORotate(new Vector3(0f, 0f, 180f), 0.5f, RotateMode.WorldAxisAdd));
		sequence.Join(this.rewardStar.transform.DOScale(1f, 0.5f));
		sequence.Join(this.rewardStar.transform.DOMove(oriStarImagePos, 0.5f).OnComplete(delegate
		{
			if (rewardStarStarNum == 1)
			{
				startNumText.text = string.Empty + ApplicationModel.StarNum;
			}
			else
			{
				// For addStar 7 (share 2, three copies), the counter shows StarNum - 6 when the
				// main star lands.
				startNumText.text = string.Empty + (ApplicationModel.StarNum - singleAddStar * listCount);
			}
			this.rewardStar.transform.localScale = Vector3.zero;
			this.DoTweenStarImage();
		}));
		// Sound cues run on separate sequences in landing order: at 1 s for the main star, then
		// 0.2 s later for each copy.
		DOTween.Sequence().AppendInterval(1f).OnComplete(delegate
		{
			MusicController.PlaySoundByName("flystar");
		});
		int j = 0;
		while (j < listCount)
		{
			// Copies are joined into phase two with longer flights of 0.6 s, 0.8 s, 1.0 s and so
			// on, so they land in index order after the main star.
			float moveDuration = 0.4f + (j + 1) * intervalDuration;
			GameObject rewarStarPre = rewardStarList[j];
			// These per-iteration locals give each callback its own star and index.
			int starIndex = j;
			sequence.Join(rewarStarPre.transform.DORotate(new Vector3(0f, 0f, 180f), moveDuration, RotateMode.WorldAxisAdd));
			sequence.Join(rewarStarPre.transform.DOScale(1f, moveDuration));
			sequence.Join(rewarStarPre.transform.DOMove(oriStarImagePos, moveDuration).OnComplete(delegate
			{
				rewarStarPre.transform.localScale = Vector3.zero;
				if (starIndex < listCount - 1)
				{
					// Continuing addStar 7, copies j = 0 and j = 1 show StarNum - 4 and StarNum -
					// 2.
					startNumText.text = string.Empty + (ApplicationModel.StarNum - singleAddStar * (listCount - starIndex - 1));
				}
				else
				{
					// The last copy writes the exact total, so rounding in the share cannot leave
					// the counter wrong.
					startNumText.text = string.Empty + ApplicationModel.StarNum;
				}
				rewarStarPre.transform.localScale = Vector3.zero;
				this.DoTweenStarImage();
			}));
			DOTween.Sequence().AppendInterval(1f + (j + 1) * intervalDuration).OnComplete(delegate
			{
				MusicController.PlaySoundByName("flystar");
			});
			j++;
		}
		sequence.OnComplete(delegate
		{
			// Copies are destroyed only here, after every tween in the sequence has finished.
			for (int k = 0; k < listCount; k++)
			{
				UnityEngine.Object.Destroy(rewardStarList[k]);
			}
			if (this.rewardStarType == GameOverFlyStarCon.RewardStarType.SING)
			{
				base.gameObject.SetActive(false);
			}
			else if (this.rewardStarType == GameOverFlyStarCon.RewardStarType.PLAYSTORE
				|| this.rewardStarType == GameOverFlyStarCon.RewardStarType.STAGEGIFT)
			{
				DebugUtils.DebugLog("=========BackGameOption======");
				this.flyStarModel.playController.BackGameOption();
				base.gameObject.SetActive(false);
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		});
	}

	/// <summary>
	/// Kept so that overlapping landings restart one pulse instead of stacking scale tweens; it is
	/// cleared when a pulse completes.
	/// </summary>
	private Tween starImageSequence;
	public void DoTweenStarImage()
	{
		if (starImageSequence != null)
		{
			starImageSequence.Restart(true, -1f);
		}
		else
		{
			starImageSequence = DOTween.Sequence()
				.Append(starImage.transform.DOScale(1.5f, 0.3f))
				.Append(starImage.transform.DOScale(1f, 0.3f)).OnComplete(() =>
				{
					starImageSequence = null;
				});
		}
	}
}

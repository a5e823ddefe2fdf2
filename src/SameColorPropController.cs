/*
 * Keeps the same-color prop's star price and the player's star total on screen. While enabled, it
 * listens to ApplicationRingModel's use-count event. At zero uses the base price depends on the
 * current model; after that, the stored price is multiplied on each change.
 */
using TMPro;
using UnityEngine;

public class SameColorPropController : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI GameStarNum;

	private void Start()
	{
		ApplicationRingModel.SameColorPropUseTime = 0;
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		ApplicationRingModel.OnSameColorPropUseTimeChange += this.ChangeSamPropStarInfo;
	}

	private void OnDisable()
	{
		ApplicationRingModel.OnSameColorPropUseTimeChange -= this.ChangeSamPropStarInfo;
	}

	public void ChangeSamPropStarInfo(int useTime)
	{
		int sameColorPropCostStar;
		if (useTime == 0)
		{
			// A model name other than the endless one, including an unset one, falls back to the
			// time-mode price.
			if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName)
			{
				sameColorPropCostStar = RingsFinalData.InitEndlessSameColorDesPropCostStar;
			}
			else
			{
				sameColorPropCostStar = RingsFinalData.InitTimeSameColorDesPropCostStar;
			}
		}
		else
		{
			sameColorPropCostStar = ApplicationRingModel.SameColorPropCostStar * GameFinalData.PropUseOneCostStarMultiple;
		}
		// Only non-negative results are stored, so the label keeps showing the previous price
		// otherwise.
		if (sameColorPropCostStar >= 0)
		{
			ApplicationRingModel.SameColorPropCostStar = sameColorPropCostStar;
		}
		base.GetComponent<TextMeshProUGUI>().text = ApplicationRingModel.SameColorPropCostStar + string.Empty;
		this.GameStarNum.text = ApplicationModel.StarNum + string.Empty;
	}
}

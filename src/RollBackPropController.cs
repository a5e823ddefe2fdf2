/*
 * Keeps the roll-back prop's star price and the player's star total on screen. While enabled, it
 * listens to ApplicationRingModel's use-count event. On each change it sets the price back to its
 * base value at zero uses, or multiplies the stored price.
 */
using TMPro;
using UnityEngine;

public class RollBackPropController : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI GameStarNum;

	private void Start()
	{
		ApplicationRingModel.RollBackPropUseTime = 0;
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		ApplicationRingModel.OnRollBackPropUseTimeChange += this.ChangeRollBackStarInfo;
	}

	private void OnDisable()
	{
		ApplicationRingModel.OnRollBackPropUseTimeChange -= this.ChangeRollBackStarInfo;
	}

	public void ChangeRollBackStarInfo(int useTime)
	{
		int rollBackPropCostStar;
		if (useTime == 0)
		{
			rollBackPropCostStar = RingsFinalData.InitEndlessBackStepPropCostStar;
		}
		else
		{
			// Example: with a stored price of 5 and a multiple of 2, successive calls store 10,
			// 20, 40.
			rollBackPropCostStar = ApplicationRingModel.RollBackPropCostStar * GameFinalData.PropUseOneCostStarMultiple;
		}
		if (rollBackPropCostStar >= 0)
		{
			ApplicationRingModel.RollBackPropCostStar = rollBackPropCostStar;
		}
		base.GetComponent<TextMeshProUGUI>().text = ApplicationRingModel.RollBackPropCostStar + string.Empty;
		this.GameStarNum.text = ApplicationModel.StarNum + string.Empty;
	}
}

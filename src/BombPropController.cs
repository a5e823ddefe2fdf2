/*
 * Keeps the label for the bomb prop's star cost and the star-count label up to date. While
 * enabled, it listens to ApplicationLapsModel's use-count event and recomputes the cost on each
 * change.
 */
using UnityEngine;
using TMPro;

public class BombPropController : MonoBehaviour {

	[SerializeField]
	private TextMeshProUGUI GameStarNum;
	// Use this for initialization
	void Start () {
        // The use count is reset when the component starts.
        ApplicationLapsModel.BombPropUseTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
   public void OnDisable()
    {
        ApplicationLapsModel.OnBombPropUseTimeChange -= BombPorpUseTimeChange;
	}

    public void OnEnable()
    {
        // Paired with the removal in OnDisable, so the static event does not call this component
        // while it is disabled.
        ApplicationLapsModel.OnBombPropUseTimeChange += BombPorpUseTimeChange;
    }

    public void BombPorpUseTimeChange(int useTime)
    {
		int countForCost;
		// The first use costs LapsFinalData.BombPropFirstCostStarNum, and each later use
		// multiplies the stored cost. For example, 10 with a multiple of 2 gives 10, 20, 40. A
		// negative result keeps the previous cost.
		if (useTime == 0) {
            countForCost = LapsFinalData.BombPropFirstCostStarNum;
		} else {
            countForCost = ApplicationLapsModel.BombPropCostStarNum * GameFinalData.PropUseOneCostStarMultiple;
		}
		if (countForCost >= 0) {
            ApplicationLapsModel.BombPropCostStarNum = countForCost;
		}
        GetComponent<TextMeshProUGUI>().text = ApplicationLapsModel.BombPropCostStarNum + string.Empty;
		GameStarNum.text = ApplicationModel.StarNum + string.Empty;
    }
}

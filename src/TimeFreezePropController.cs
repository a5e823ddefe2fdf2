/*
 * Shows the star cost of the time-freeze prop and the player's star total, and recomputes the cost
 * whenever the use count changes while the object is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TimeFreezePropController : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI GameStarNum;

    void Start()
    {
        ApplicationRingModel.TimeFreezePropUseTime = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        ApplicationRingModel.OnTimeFreezePropUseTimeChange += ChangeTimeFreeStarInfo;
    }
    private void OnDisable()
    {
        ApplicationRingModel.OnTimeFreezePropUseTimeChange -= ChangeTimeFreeStarInfo;
    }
    /// <summary>
    /// 改变UI
    /// </summary>
    public void ChangeTimeFreeStarInfo(int useTime)
    {
        int costStar;
        // With no uses the cost is the initial amount; each later change multiplies the stored
        // cost, e.g. 10 with a multiple of 2 becomes 20.
        if (useTime == 0)
        {
            costStar = RingsFinalData.InitTimeFreezePropCostStar;
        }
        else
        {
            costStar = ApplicationRingModel.TimeFreezePropCostStar * GameFinalData.PropUseOneCostStarMultiple;
        }

        // A negative result is not stored, so the label keeps the last stored cost.
        if (costStar >= 0)
        {
            ApplicationRingModel.TimeFreezePropCostStar = costStar;
        }
        GetComponent<TextMeshProUGUI>().text = ApplicationRingModel.TimeFreezePropCostStar + "";
        GameStarNum.text = ApplicationModel.StarNum + "";
    }
}

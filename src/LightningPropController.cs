using UnityEngine;
using TMPro;

/// <summary>
/// The lightning prop's price label, the counterpart of MagnetPropController: it sets the price
/// the prop dialog charges and shows it with the star balance.
/// </summary>
public class LightningPropController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI GameStarNum;

    void Start()
    {
        ApplicationCubesModel.LightningPropUseTime = 0;
    }

    public void OnEnable(){
        ApplicationCubesModel.OnLightningPropUseTimeChange += LightningPorpUseTimeChange;
    }

    public void OnDisable(){
        ApplicationCubesModel.OnLightningPropUseTimeChange -= LightningPorpUseTimeChange;
    }

    /// <summary>
    /// The first use costs LightningPropFirstCostStarNum, and each later use multiplies the last
    /// cost, e.g. 15, 30, 60.
    /// </summary>
    public void LightningPorpUseTimeChange(int useTime){

        int costStarNum;
        if(useTime == 0){
            costStarNum = CubeFinalData.LightningPropFirstCostStarNum;
        }else{
            costStarNum = ApplicationCubesModel.LightningPropCostStarNum * GameFinalData.PropUseOneCostStarMultiple;
        }

        if(costStarNum >= 0){
            ApplicationCubesModel.LightningPropCostStarNum = costStarNum;
        }

        GetComponent<TextMeshProUGUI>().text = ApplicationCubesModel.LightningPropCostStarNum + "";
        GameStarNum.text = ApplicationModel.StarNum + "";
    }
}

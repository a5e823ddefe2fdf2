/*
 * Shows the magnet prop's star cost in this object's text and the player's star total in
 * GameStarNum. Both are recomputed whenever ApplicationCubesModel raises its use-time change
 * event, which is handled only while the component is enabled.
 */
using UnityEngine;
using TMPro;

public class MagnetPropController : MonoBehaviour
{
    
    [SerializeField] private TextMeshProUGUI GameStarNum; 

    // Start is called before the first frame update
    void Start()
    {
        // Resets the use count each time this component starts.
        ApplicationCubesModel.MagnetPropUseTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable(){
        ApplicationCubesModel.OnMagnetPropUseTimeChange += MagnetPorpUseTimeChange;
    }

    public void OnDisable(){
        ApplicationCubesModel.OnMagnetPropUseTimeChange -= MagnetPorpUseTimeChange;
    }

    public void MagnetPorpUseTimeChange(int useTime){

        int costStarNum;
        if(useTime == 0){
            costStarNum = CubeFinalData.MagnetPropFirstCostStarNum;
        }else{
            // After the first use, the new cost is the previous cost times the multiple, for
            // example a previous cost of 10 with a multiple of 2 becomes 20.
            costStarNum = ApplicationCubesModel.MagnetPropCostStarNum * GameFinalData.PropUseOneCostStarMultiple;
        }

        // A negative result is dropped, so the previous cost is kept and shown.
        if(costStarNum >= 0){
            ApplicationCubesModel.MagnetPropCostStarNum = costStarNum;
        }

        GetComponent<TextMeshProUGUI>().text = ApplicationCubesModel.MagnetPropCostStarNum + "";
        GameStarNum.text = ApplicationModel.StarNum + "";
    }

    
}

/*
 * Shows the lap counter in the round's UI. Start chooses between the endless image and the counter
 * text from the current mode. While enabled, the component listens to the static circle-complete
 * event and writes each number it receives into the text.
 */
using TMPro;
using UnityEngine;

public class LapRingNumController : MonoBehaviour
{


    [SerializeField]
    private GameObject RingsNumText;
    [SerializeField]
    private GameObject EndLessImage;
    void Start()
    {


        // In a mode that matches neither name, both objects keep the active state they were given
        // in the scene.
        if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName)
        {
            EndLessImage.SetActive(true);
            RingsNumText.SetActive(false);
        }
        else if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelNumberOfTrunsName)
        {
            EndLessImage.SetActive(false);
            RingsNumText.SetActive(true);
        }

        // Loads the saved total star count into the shared model when this component starts.
        ApplicationModel.StarNum = GameUtils.GetPreInt(GameFinalData.totalStarNumName);
        
    }
    private void Update()
    {

    }

    /// <summary>
    /// The handler is added on enable and removed on disable, so the static event never calls into
    /// a disabled or destroyed component.
    /// </summary>
    public void OnEnable()
    {
        ApplicationLapsModel.OnCircleComplete += LapRingNumText;
    }

    public void OnDisable()
    {
        ApplicationLapsModel.OnCircleComplete -= LapRingNumText;
    }


    private void LapRingNumText(int num)
    {
        RingsNumText.GetComponent<TextMeshProUGUI>().text = $"{num}";
    }

}

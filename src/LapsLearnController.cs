/*
 * Drives the two-page Laps tutorial. Enabling it sets the log model's game type and mode and logs
 * tutorial step 0. The next button hides the first page, shows the second and logs step 1, and the
 * start button logs step 2 and loads the Laps scene asynchronously. Start plays the Animation on
 * the first page.
 */
using DG.Tweening;
using UnityEngine;

public class LapsLearnController : MonoBehaviour
{
    [SerializeField] private GameObject leanOne;
    [SerializeField] private GameObject learnTwo;
    [SerializeField] private GameObject nextLapButthon;
    [SerializeField] private GameObject startPlayButton;
    [SerializeField] private GameObject learnOneDesp;
    [SerializeField] private GameObject learnTwoDesp;
    [SerializeField] private GameObject learnOneTitle;
    [SerializeField] private GameObject learnTwoTitle;
    // Start is called before the first frame update
    void Start()
    {
        leanOne.GetComponent<Animation>().Play();
    }

    private void OnEnable()
    {
        LogModel.Instance.gametype = "laps";
        LogModel.Instance.gamemode = "endless";
        LogController.GameTutorial(0);
    }


    public void OnNextLapButtonClick()
    {
        // Swaps each first-page object for its second-page counterpart; nothing here swaps back,
        // so after this only the start button leads on.
        leanOne.SetActive(false);
        learnOneDesp.SetActive(false);
        nextLapButthon.SetActive(false);
        learnOneTitle.SetActive(false);
        learnTwoTitle.SetActive(true);
        learnTwoDesp.SetActive(true);
        learnTwo.SetActive(true);
        startPlayButton.gameObject.SetActive(true);
        LogController.GameTutorial(1);

    }
    public void OnStartPlayButtonClick() 
    {
        LogController.GameTutorial(2);
        // The name must match a scene in the build for the load to find it.
        LoadSceneUtils.GetInstance().LoadAync("Laps");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

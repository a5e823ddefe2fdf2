using UnityEngine;
using TMPro;
using DG.Tweening;

public class GradeLogoController : MonoBehaviour
{

    [SerializeField]
    private GameObject gradeText;
    [SerializeField]
    private GameObject gradeBar;
    [SerializeField]
    private GameObject gradeBarBg;
    [SerializeField]
    private GameObject gradeBarCompare;

    /// <summary>
    /// Cleared when the tween is for a partial bar and when the object is disabled; true only until
    /// one of those runs.
    /// </summary>
    protected bool giftTween = true;

    /// <summary>
    /// World position captured in Awake so OnEnable and OnDisable can put the bar back where it
    /// started.
    /// </summary>
    private Vector3 gradeBarPos = Vector3.zero;


    void OnDisable()
    {
        this.giftTween = false;
        this.gradeBar.transform.position = this.gradeBarPos;
        // Pairs with the subscription in OnEnable, so each enable leaves exactly one handler
        // registered.
        ApplicationModel.OnCurrentGradeChange -= this.CurrentGradeChange;
    }


    public void ChangeGradeText()
    {
        gradeText.GetComponent<TextMeshProUGUI>().text = ApplicationModel.CurrentGrade + string.Empty;
    }

    /// <summary>
    /// The bar's local x runs from minus the comparison width (empty) to 0 (full), and the duration
    /// scales with progress.
    /// </summary>
    public Tween GradeBarTween(int currentGradePlayTime, int allTime)
    {
        float time = 1.5f;
        float allMoveDis;
        float xPos;

        var temp = gradeBarCompare.GetComponent<RectTransform>().rect;
        allMoveDis = temp.width;

        if (allTime == currentGradePlayTime)
        {
            xPos = allMoveDis;
        }
        else
        {
            giftTween = false;
            // Example: width 200, 30 of 60 gives xPos 100, target -100, time 0.75 seconds.
            xPos = allMoveDis * (currentGradePlayTime / ((float)allTime));
            time *= currentGradePlayTime / ((float)allTime);
        }



        return gradeBar.transform.DOLocalMoveX((xPos - allMoveDis), time);
    }

    /// <summary>
    /// Puts the bar at the empty end of the range GradeBarTween animates over.
    /// </summary>
    public void SetGradeBarToLeft()
    {
        var temp = gradeBar.transform.localPosition;
        var width = gradeBarCompare.GetComponent<RectTransform>().rect.width;
        gradeBar.transform.localPosition = new Vector3(-width, temp.y, temp.z);
    }

    public void Awake()
    {
        gradeBarPos = gradeBar.transform.position;
    }

    public void OnEnable()
    {
        gradeText.GetComponent<TextMeshProUGUI>().text = ApplicationModel.CurrentGrade + string.Empty;
        this.gradeBar.transform.position = this.gradeBarPos;
        ApplicationModel.OnCurrentGradeChange += this.CurrentGradeChange;
    }

    public void CurrentGradeChange(int grade)
    {
        // A new grade restarts the play time counted toward it.
        ApplicationModel.CurrentGradePlayTime = 0;
    }
}

/*
 * Shows and keeps the stored best score for whichever Laps mode is current. OnEnable loads that
 * mode's stored value into ApplicationModel.HighScore, redraws the label and subscribes
 * HighScoreChange to ApplicationModel.OnHighScoreChange; OnDisable unsubscribes, so only enabled
 * instances react. Each change event saves the new value only when it beats the stored one, then
 * redraws the label from storage rather than from the event value.
 */
using TMPro;
using UnityEngine;

public class LapsHighScoreController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void OnEnable()
    {
        InitHighScore();
        ApplicationModel.OnHighScoreChange += HighScoreChange;
    }
    public void InitHighScore()
    {
        if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName)
        {
            // Any mode other than endless falls to the else branch and reads the turns-mode key.
            ApplicationModel.HighScore = GameUtils.GetPreInt(LapsFinalData.EndLessHighScoreKey);
        }
        else
        {
            ApplicationModel.HighScore = GameUtils.GetPreInt(LapsFinalData.NumBerOfTrunsHighScoreKey);
        }
        ChangeHighScoreText();
    }

    public void OnDisable()
    {
        ApplicationModel.OnHighScoreChange -= HighScoreChange;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void HighScoreChange(int to)
    {
        if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName)
        {
            // Only a strictly higher score is saved. For example, with 120 stored, an event of 150
            // saves 150, while an event of 100 or 120 leaves 120 in place.
            if (to > GameUtils.GetPreInt(LapsFinalData.EndLessHighScoreKey))
            {
                GameUtils.SavePrefInt(LapsFinalData.EndLessHighScoreKey, to);
            }

        }
        else if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelNumberOfTrunsName)
        {
            if (to > GameUtils.GetPreInt(LapsFinalData.NumBerOfTrunsHighScoreKey))
            {

                GameUtils.SavePrefInt(LapsFinalData.NumBerOfTrunsHighScoreKey, to);
            }
        }
        // Runs even when nothing was saved, so the label always shows the stored best.
        ChangeHighScoreText();
    }
    public void ChangeHighScoreText()
    {
        // Does nothing when no TextMeshProUGUI sits on this GameObject.
        if (GetComponent<TextMeshProUGUI>())
        {
            if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName)
            {
                // Appending "" turns the stored int into its decimal string.
                GetComponent<TextMeshProUGUI>().text = GameUtils.GetPreInt(LapsFinalData.EndLessHighScoreKey) + "";
            }
            else
            {
                GetComponent<TextMeshProUGUI>().text = GameUtils.GetPreInt(LapsFinalData.NumBerOfTrunsHighScoreKey) + "";
            }
        }
    }
}

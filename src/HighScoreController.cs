/*
 * Keeps the Rings high-score label current. On enable it loads the stored best for the active
 * Rings mode, endless or not, and listens for score changes. It saves a new best only when the
 * score beats the stored one. The label is a TextMeshPro component on the same object.
 */
using UnityEngine;

public class HighScoreController : MonoBehaviour {
    public void OnEnable()
    {
        InitHightScore();
        ApplicationModel.OnHighScoreChange += new ApplicationModel.HighScoreChange(HighScoreChange);
    }

    public void OnDisable()
    {
        // A new delegate for the same method on the same instance compares equal, so this removes
        // the one added in OnEnable.
        ApplicationModel.OnHighScoreChange -= new ApplicationModel.HighScoreChange(HighScoreChange);
    }

    //赋值最高分
    public void HighScoreChange(int to)
    {
        if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName)
        {
            // Strictly greater: an equal score leaves the saved value alone.
            if (to > GameUtils.GetPreInt(RingsFinalData.EndLessHighScoreKey))
            {
                GameUtils.SavePrefInt(RingsFinalData.EndLessHighScoreKey, to);
                ApplicationModel.HighScore = GameUtils.GetPreInt(RingsFinalData.EndLessHighScoreKey); 
            }

        }
        else
        {
            if (to > GameUtils.GetPreInt(RingsFinalData.TimeHighScoreKey))
            {
                GameUtils.SavePrefInt(RingsFinalData.TimeHighScoreKey, to);
                ApplicationModel.HighScore = GameUtils.GetPreInt(RingsFinalData.TimeHighScoreKey);
            }

        }
         
        // Refreshed on every change, whether or not it is a record.
        ChangeHighScoreText();
    }

    public void InitHightScore()
    {
        if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName)
        {
            ApplicationModel.HighScore = GameUtils.GetPreInt(RingsFinalData.EndLessHighScoreKey);
        }
        else
        {
            ApplicationModel.HighScore = GameUtils.GetPreInt(RingsFinalData.TimeHighScoreKey);
        }
        ChangeHighScoreText();
    }

    //赋值最高分
    public void ChangeHighScoreText()
    {
        // Without a TextMeshPro component on this object nothing is shown.
        if(GetComponent<TMPro.TextMeshProUGUI>())
        {
            GetComponent<TMPro.TextMeshProUGUI>().text = ApplicationModel.HighScore + "";
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}

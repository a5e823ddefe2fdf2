/*
 * Shows and records the best score for the current mode. On enable it loads the stored value for
 * the active mode into `ApplicationModel.HighScore`, shows it, and then subscribes to
 * `OnHighScoreChange`. Each change saves the new value only if it beats the stored one, then
 * refreshes the text from storage. The handler is removed in `OnDisable`.
 */
using UnityEngine;
using TMPro;

public class CubesHighScoreController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnEnable () {
        InitHighScore ();
        ApplicationModel.OnHighScoreChange += HighScoreChange;
    }

    public void InitHighScore () {
        // Any mode other than the endless name reads the rotate key.
        if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName) {
            ApplicationModel.HighScore = GameUtils.GetPreInt (CubeFinalData.EndLessHighScoreKey);
        } else {
            ApplicationModel.HighScore = GameUtils.GetPreInt (CubeFinalData.RotateHighScoreKey);
        }
        ChangeHighScoreText ();
    }

    public void OnDisable()
    {
        ApplicationModel.OnHighScoreChange -= HighScoreChange;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The value is saved only when it is strictly greater than the stored one: with 120 stored,
    /// 150 is saved and 100 is ignored. Modes other than the two known names save nothing.
    /// </summary>
    public void HighScoreChange (int to) {
        if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName) {
            if (to > GameUtils.GetPreInt (CubeFinalData.EndLessHighScoreKey)) {
                GameUtils.SavePrefInt (CubeFinalData.EndLessHighScoreKey, to);
            }
        } else if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelRotateName) {
            if (to > GameUtils.GetPreInt (CubeFinalData.RotateHighScoreKey)) {
                GameUtils.SavePrefInt (CubeFinalData.RotateHighScoreKey, to);
            }
        }
        ChangeHighScoreText ();
    }

    public void ChangeHighScoreText () {
        // The text is only touched when this object has a `TextMeshProUGUI`; the value shown is
        // read back from storage, not taken from `to`.
        if (this.GetComponent<TextMeshProUGUI> ()) {
            if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName) {
                this.GetComponent<TextMeshProUGUI> ().text = GameUtils.GetPreInt (CubeFinalData.EndLessHighScoreKey) + string.Empty;
            } else {
                this.GetComponent<TextMeshProUGUI> ().text = GameUtils.GetPreInt (CubeFinalData.RotateHighScoreKey) + string.Empty;
            }
        }
    }

}

/*
 * Drives the home screen's game buttons. On enable it fills each button's score label once from
 * saved preferences, applies the lock state for the current grade and subscribes to grade changes.
 * This lets challenge buttons unlock while the screen is open. Only the lock state follows later
 * grade changes; scores are read again on the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeModeBtnController : MonoBehaviour
{
    [SerializeField] private List<HomeModeBtn> homeModeBtnList;
    public void OnEnable()
    {
        // Iterating struct copies is enough, since each copy refers to the same scene objects.
        foreach (HomeModeBtn homeModeBtn in homeModeBtnList)
        {
            ChangeScoreText(homeModeBtn);
        }
        // Applied now because the subscription only reports later changes.
        OnCurrentGradeChange(ApplicationModel.CurrentGrade);
        ApplicationModel.OnCurrentGradeChange += new ApplicationModel.CurrentGradeChange(OnCurrentGradeChange);
    }

    public void OnDisable()
    {
        ApplicationModel.OnCurrentGradeChange -= new ApplicationModel.CurrentGradeChange(OnCurrentGradeChange);
    }

    public void OnCurrentGradeChange(int grade)
    {
        foreach (HomeModeBtn homeModeBtn in homeModeBtnList)
        {
            GameObject scoreUI = homeModeBtn.ScoreUI;
            GameObject lockImage = homeModeBtn.LockImage;
            GameObject scoreText = homeModeBtn.ScoreText;
            GameObject layerImg = homeModeBtn.LayerImg;
            ApplicationModel.GameType gameType = homeModeBtn.GameType;
            ApplicationModel.Gamemode gamemode = homeModeBtn.Gamemode;
            // Only CHALLENGE buttons change; endless buttons keep whatever the scene set. At or
            // above the unlock grade the overlay and lock hide and the score shows; below it the
            // reverse.
            if (grade >= GameFinalData.ChallengUnlockGrade)
            {
                if (gamemode == ApplicationModel.Gamemode.CHALLENGE)
                {
                    layerImg.SetActive(false);
                    lockImage.SetActive(false);
                    scoreUI.SetActive(true);
                }

            }
            else
            {
                if (gamemode == ApplicationModel.Gamemode.CHALLENGE)
                {
                    layerImg.SetActive(true);
                    lockImage.SetActive(true);
                    scoreUI.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Picks the preference key by mode and game; a pair without a case, such as POPS in CHALLENGE,
    /// shows 0.
    /// </summary>
    public void ChangeScoreText(HomeModeBtn homeModeBtn)
    {
        int score = 0;
        GameObject scoreText = homeModeBtn.ScoreText;
        ApplicationModel.GameType gameType = homeModeBtn.GameType;
        ApplicationModel.Gamemode gamemode = homeModeBtn.Gamemode;
        switch (gamemode)
        {
            case ApplicationModel.Gamemode.ENDLESS:
                switch (gameType)
                {
                    case ApplicationModel.GameType.LAPS:
                        score = GameUtils.GetPreInt(LapsFinalData.EndLessHighScoreKey);
                        break;
                    case ApplicationModel.GameType.CUBES:
                        score = GameUtils.GetPreInt(CubeFinalData.EndLessHighScoreKey);
                        break;
                    case ApplicationModel.GameType.RINGS:
                        score = GameUtils.GetPreInt(RingsFinalData.EndLessHighScoreKey);
                        break;
                    case ApplicationModel.GameType.POPS:
                        score = GameUtils.GetPreInt(PopsFinalData.PopsHighScoreKey);
                        break;
                    case ApplicationModel.GameType.DUALMATCH:
                        score = GameUtils.GetPreInt(DualMatchFinalData.DualHighScore);
                        break;
                }
                break;
            case ApplicationModel.Gamemode.CHALLENGE:
                switch (gameType)
                {
                    case ApplicationModel.GameType.LAPS:
                        score = GameUtils.GetPreInt(LapsFinalData.NumBerOfTrunsHighScoreKey);
                        break;
                    case ApplicationModel.GameType.CUBES:
                        score = GameUtils.GetPreInt(CubeFinalData.RotateHighScoreKey);
                        break;
                    case ApplicationModel.GameType.RINGS:
                        score = GameUtils.GetPreInt(RingsFinalData.TimeHighScoreKey);
                        break;
                }
                break;
        }
        // DOKU ignores mode and score and shows finished levels out of the total, for example
        // 12/100.
        if (gameType == ApplicationModel.GameType.DOKU)
        {
            scoreText.GetComponent<TMPro.TextMeshProUGUI>().text = PlayerPrefs.GetInt("dokuDoneLevels") + "/" + ColorDokuApplicationModel.getTotalLevels();
        }
        else
        {
            scoreText.GetComponent<TMPro.TextMeshProUGUI>().text = score + "";
        }
    }
}

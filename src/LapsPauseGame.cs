/*
 * Runs the pause panel, which toggles background music, returns home and resumes play. The music
 * toggle flips ApplicationModel.openBgMusic, swaps the two icons and stores the choice under
 * GameFinalData.musicBgOpenKey, and OnEnable redraws the icons from the flag. Going home first
 * reports play time and score through StatisticsController, then loads the Home scene. Closing
 * shrinks the panel's first child and, when that tween ends, calls LapsPlayManager.BackGameOption
 * and hides the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LapsPauseGame : MonoBehaviour
{
    [SerializeField] private GameObject PlayerManager;
    [SerializeField] private GameObject MusicBgIcon;
    [SerializeField] private GameObject MusicBgCloseIcon;
    public void MusicButtonClick()
    {
        MusicController.PlaySoundByName("button");
        if (!ApplicationModel.openBgMusic)
        {
            MusicBgIcon.SetActive(true);
            MusicBgCloseIcon.SetActive(false);
            ApplicationModel.openBgMusic = true;
            // The stored value is the reverse of the flag: 0 when music is turned on and 1 when it
            // is turned off.
            GameUtils.SavePrefInt(GameFinalData.musicBgOpenKey, 0);
            
        }
        else
        {
            MusicBgIcon.SetActive(false);
            MusicBgCloseIcon.SetActive(true);
            ApplicationModel.openBgMusic = false;
            GameUtils.SavePrefInt(GameFinalData.musicBgOpenKey, 1);
        }
    }

    public void SetEventGameTimeAndScore()
    {
        // Whole seconds since the current scene loaded, truncated, so 95.8 becomes 95.
        int time = (int)Time.timeSinceLevelLoad;
        ApplicationLapsModel.addPlayLapsTimeNotBackHome(time);
        // Logs playLapsTimeNotBackHome as it stands after the add call above.
        StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventLapsAllDropOutTime, ApplicationLapsModel.playLapsTimeNotBackHome);

        if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName)
        {
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventLapsEndlessInterruptGameTime, time);
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventLapsEndLessScore, ApplicationModel.Score);
        }
        else
        {
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventLapsChallengeInterruptGameTime, time);
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventLapsChallengeScore, ApplicationModel.Score);
        }
        // Cleared after logging, so the next report starts from zero.
        ApplicationLapsModel.playLapsTimeNotBackHome = 0;
    }
    public void BackHomeButtonClick()
    {
        // Runs before LoadScene, so Time.timeSinceLevelLoad still measures time spent in the game
        // scene.
        SetEventGameTimeAndScore();
        MusicController.PlaySoundByName("button");
        SceneManager.LoadScene("Home");
    }
    public void OnEnable()
    {
        // Redraws the icons from the flag each time the panel opens, matching what
        // MusicButtonClick last set.
        if (!ApplicationModel.openBgMusic)
        {
            MusicBgIcon.SetActive(false);
            MusicBgCloseIcon.SetActive(true);

        }
        else
        {
            MusicBgIcon.SetActive(true);
            MusicBgCloseIcon.SetActive(false);

        }
    }
    public void CloseButtonClick()
    {
        MusicController.PlaySoundByName("button");
        // Needs the panel to have at least one child. The panel is hidden and play resumes only in
        // OnComplete, after the 0.3 s shrink to 0.3 scale.
        this.transform.GetChild(0).DOScale(0.3f, 0.3f).OnComplete(() =>
        {
            PlayerManager.GetComponent<LapsPlayManager>().BackGameOption();
            gameObject.SetActive(false);
        });
    }
}

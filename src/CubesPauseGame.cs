/*
 * Drives the in-game pause panel. It toggles background music in both the runtime flag and a saved
 * preference, and it sets the two music icons to match the flag each time the panel is enabled. It
 * reports play time and score to analytics before loading the Home scene. Closing the panel
 * shrinks it first, then tells the play manager to resume and hides the panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Facebook.Unity;
using UnityEngine.UI;

public class CubesPauseGame : MonoBehaviour
{
    [SerializeField]
    private GameObject PlayerManager;
    [SerializeField]
    private GameObject MusicBgIcon;
    [SerializeField]
    private GameObject MusicBgCloseIcon;

 

    /// <summary>
    /// 背景音乐
    /// </summary>
    public void MusicButtonClick()
    {
        MusicController.PlaySoundByName("button");
        // The saved preference is inverted relative to the flag: 0 is stored when music is turned
        // on and 1 when it is turned off.
        if (!ApplicationModel.openBgMusic)
        {
            MusicBgIcon.SetActive(true);
            MusicBgCloseIcon.SetActive(false);
            ApplicationModel.openBgMusic = true;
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
        // Seconds since this scene loaded, truncated to a whole number. For example, 95.7 s
        // becomes 95.
        int time = (int)Time.timeSinceLevelLoad;
        //公共事件，指每次退出游戏回home页面，上传公共时间，不管游戏中途还是游戏结束
        ApplicationCubesModel.addPlayCubesTimeNotBackHome(time);
        // The running total includes the current session because it was added on the line above.
        StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventCubesAllDropOutTime, ApplicationCubesModel.playCubesTimeNotBackHome);

        if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName)
        {
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventCubesEndlessInterruptGameTime, time);
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventCubesEndLessScore, ApplicationModel.Score);

        }
        else
        {
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventCubesChallengeInterruptGameTime, time);
            StatisticsController.Instance.LogEventCalculate(AnalyseEventId.EventCubesChallengeScore, ApplicationModel.Score);
        }
        // The total is cleared after it is reported, so the next visit to Home starts counting
        // from zero.
        ApplicationCubesModel.playCubesTimeNotBackHome = 0;


    }


    public void BackHomeButtonClick()
    {
        // Runs before LoadScene, while timeSinceLevelLoad still measures the game scene.
        SetEventGameTimeAndScore();
        MusicController.PlaySoundByName("button");
        SceneManager.LoadScene("Home");
    }

    public void OnEnable()
    {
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
        // The panel is deactivated only in OnComplete, so the 0.3 s shrink of its first child
        // stays visible before the game resumes.
        transform.GetChild(0).DOScale(0.3f, 0.3f).OnComplete(()=> {
            PlayerManager.GetComponent<CubesPlayManagerController>().BackGameOption();
            gameObject.SetActive(false);
        }) ;
    }

}

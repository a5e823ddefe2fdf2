/*
 * Pause menu for a play scene: toggles music and saves the choice, resumes the game, returns home,
 * or restarts the current scene. A shared clickable flag blocks repeat presses while the
 * scale-down tween runs, and OnEnable and OnDisable reset it. Resuming hides the panel and hands
 * control back to the assigned PlayController through BackGameOption; restarting first records
 * play time for whichever mode matches the scene name.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class PauseController:GameParentScript
{
    [SerializeField]
    private PlayController playmanager;
    [SerializeField]
    private GameObject MusicIcon;
    [SerializeField]
    private GameObject MusicCloseIcon;

    public void MusicButtonClick()
    {
        MusicController.PlaySoundByName("button");
        LogController.PauseMusicClick();
        if (!ApplicationModel.openMusic)
        {
            MusicIcon.SetActive(true);
            MusicCloseIcon.SetActive(false);
            ApplicationModel.openMusic = true;

            // Stored value 0 means music on and 1 means off, the reverse of the bool.
            GameUtils.SavePrefInt(GameFinalData.musicOpenKey, 0);

        }
        else
        {
            MusicIcon.SetActive(false);
            MusicCloseIcon.SetActive(true);
            ApplicationModel.openMusic = false;

            GameUtils.SavePrefInt(GameFinalData.musicOpenKey, 1);
        }
    }

    public void OnEnable()
    {
        clickable = true;

        LogController.PauseIn();
        // Icons follow ApplicationModel.openMusic each time the menu opens.
        if (!ApplicationModel.openMusic)
        {
            MusicIcon.SetActive(false);
            MusicCloseIcon.SetActive(true);
        }
        else
        {
            MusicIcon.SetActive(true);
            MusicCloseIcon.SetActive(false);
        }
    }

    public void BackHomeButtonClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;

        MusicController.PlaySoundByName("button");
        LogController.PauseReturnHomeClick();

        // Seconds since the current scene loaded, in Unity's scaled time.
        float playTime = Time.timeSinceLevelLoad;
        LogController.PauseReturnHomeClick();
        LogController.PauseReturnHomeTime(playTime);
        LogController.LogGameTypeDropOutTime(playTime, LogModel.Instance.sceneName);

        // The Home load starts only when the scale-out tween completes; clickable stays false
        // until then.
        ElementMoveOut()
            .OnComplete(() =>
                {
                      LoadSceneUtils.GetInstance().LoadAync("Home");
                    
                });
    }


    public Tween ElementMoveOut()

    {
        // Scales the menu's first child to 0.3 over 0.3 seconds; callers chain OnComplete on the
        // returned tween.
        return transform.GetChild(0).DOScale(0.3f, 0.3f);
    }

    public void ReturnGame()
    {
		// Not guarded by clickable itself; CloseButtonClick does the guarding before calling it.
		ElementMoveOut()
            .OnComplete(() =>
                {
                	// Deactivating triggers OnDisable, which sets clickable back to true for the
                	// next pause.
                	gameObject.SetActive(false);
                    playmanager.BackGameOption();
                });
    }

    public void CloseButtonClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;

        MusicController.PlaySoundByName("button");
        LogController.PauseContinueClick();
        ReturnGame();
    }


    public void ReStartGameBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;

		float playTime = Time.timeSinceLevelLoad;

        MusicController.PlaySoundByName("button");

        // Each branch compares the scene name with one mode's constant and, on a match, adds the
        // play time to that mode and bumps its play counter; a name matching none records nothing
        // here.
        if (LogModel.Instance.sceneName == GameFinalData.CubesSceneName)
        {
            ApplicationCubesModel.addPlayCubesTimeNotBackHome(playTime);
            ApplicationModel.CubesPlayTime++;
        }

        if (LogModel.Instance.sceneName == GameFinalData.LapsSceneName)
        {
            ApplicationLapsModel.addPlayLapsTimeNotBackHome(playTime);
            ApplicationModel.LapsPlayTime++;
        }

        if (LogModel.Instance.sceneName == GameFinalData.RingsSceneName)
        {
            ApplicationRingModel.addPlayRingsTimeNotBackHome(playTime);
            ApplicationModel.RingsPlayTime++;
        }

        if (LogModel.Instance.sceneName == GameFinalData.ColorPopsSceneName)
        {
            PopsApplicationModel.addPlayPopsTimeNotBackHome(playTime);
            ApplicationModel.PopsPlayTime++;
        }

        if (LogModel.Instance.sceneName == GameFinalData.Color3MatchSceneName)
        {
            DualMatchApplicationModel.addPlay3MatchTimeNotBackHome(playTime);
            ApplicationModel.DualMatchPlayTime++;
        }
		LogController.PauseReplayClick();
		LogController.PauseReplayTime(playTime);
		// Sets the ad position to the pause-replay value before reloading the current scene.
		LogModel.Instance.adPos = LogModel.Instance.adPosition.interPauseReplay;
        LoadSceneUtils.GetInstance().LoadAync(LogModel.Instance.sceneName);

    }

    public void OnDisable()
    {
        clickable = true;
    }
}

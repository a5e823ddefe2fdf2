/*
 * Abstract base for a play mode's scene controller: holds the shared panels, and DisableFunc and
 * OnEnableFunc reset score and resurrection counters. Interstitial clicks and closes are logged
 * with the current game type, mode and ad position. Subclasses override the empty virtual hooks
 * for pausing, resuming, resurrection and game over; PauseController calls BackGameOption when the
 * player continues.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.EventSystems;

// 作用：玩法游戏中的模块脚本
public abstract class PlayController : GameParentScript {

    [SerializeField]
    public GameObject rewardStarPanel;
    [SerializeField]
    public GameObject PauseGame;

    [SerializeField]
    public GameObject storeStarInfo;

    [SerializeField]
    public GameObject Resurrection;

    [SerializeField]
    public StageController stageController;

    [SerializeField]
    public GameObject StagePage;

    [SerializeField]
    public GameObject Stage;

    [SerializeField]
    public GameInAniController gameInAniController;

    [HideInInspector]
    public bool gameover = false;

    public bool pause = false;
    protected bool isLearn = false;
    [HideInInspector]
    public int stageBoxPopTime = 0;

    public void DisableFunc()
    {
        ApplicationModel.Score = 0;
        ApplicationModel.HighScore = 0;
        ApplicationModel.resurrectionVideoTime = 0;
        ApplicationModel.ResurrectionTime = 0;
        // Kills every active tween without completing them, so pending OnComplete callbacks do not
        // run.
        DOTween.KillAll(false);
    }

    public virtual bool ShowInter(int playTime)
    {
        return false;
    }

    public override void InterAdClick(object sender, EventArgs args)
    {
        StatisticsController.Instance.LogInterAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPos);
        // The click handler unsubscribes only itself, so a later click is not logged twice;
        // InterAdClose uses RemoveInterAdListener instead.
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public override void InterAdClose(object sender, EventArgs args)
    {
        StatisticsController.Instance.LogInterAdClose(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPos);
        RemoveInterAdListener();
    }


    public void SetOpenStorePage()
    {
        StoreController storeController = storeStarInfo.GetComponent<StoreController>();
        // Marks the store as opened from gameplay; storeStarInfo must carry a StoreController.
        storeController.openStorePage = StoreController.OpenStorePage.GAMEPLAY;
    }

    public void OnEnableFunc()
    {
        ApplicationModel.resurrectionVideoTime = 0;
        ApplicationModel.ResurrectionTime = 0;
        LogController.GameIn();
        SetOpenStorePage();
    }

    public virtual void PauseFun()
    {

    }

    public virtual void BackGameOption()
    {

    }

    public virtual void PassStageBackGameOption()
    {

    }

    public virtual void ResurrectionBackGame()
    {

    }

    public virtual void PropLearnEffectCancel()
    {
    }

    public virtual void GameOverAnimation()
    {
    }

    public bool ifPointOnSomeBtn()
    {
        // Raycasts the current pointer position against the UI raycast targets.
        PointerEventData _pointerEventData = new PointerEventData(EventSystem.current);
        _pointerEventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(_pointerEventData, results);

        if (results.Count > 0)
        {
            foreach (RaycastResult re in results)
            {
                // A hit counts if the hit object or one of its children has a Button; a parent
                // Button is not looked up.
                if (re.gameObject.GetComponentInChildren<UnityEngine.UI.Button>() != null)
                {
                    return true;
                }
            }
            // Returns false both when nothing is hit and when no hit has a Button.
            return false;
        }
        return false;
    }

    public virtual void OnEnable()
    {
        Debug.Log("playController onEnable.................");
        // Increments a global counter on each enable and restarts stageBoxPopTime at zero.
        ApplicationModel.CountForShowStageBoxPop++;
        stageBoxPopTime = 0;
    }
}

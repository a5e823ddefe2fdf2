/*
 * Runs the between-stages popup. On enable it logs, places the background below the screen, fades
 * in a dark overlay, slides the background up and starts rotating the lighting. The Next button is
 * guarded by clickable and either shows an interstitial or goes straight back to the game.
 * ReturnGame slides out, fades the overlay, resumes play, triggers the star effect, stops the
 * rotation and deactivates. Closing an interstitial takes the same exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class StageADPopController : GameParentScript
{
    [SerializeField] private Image imgPanel;

    [SerializeField] private GameObject bg;

    [SerializeField] private GameObject stageText;

    [SerializeField] private PlayController playController;
    [SerializeField] private StageController stageController;

    [SerializeField] private GameObject lighting;

    private UIScreenPos bgPos;

    protected Coroutine fuguangCor;

    protected virtual void OnEnable()
    {
        OnEnableFunc();
    }

    protected virtual void OnEnableFunc()
    {
        LogController.GameStagePopIn(ApplicationModel.Stage);
        // The first enable caches the on-screen and off-screen positions. Later enables jump the
        // background straight to the cached off-screen end position.
        if (bgPos == null)
        {
            bgPos = GameUtils.SetUIToButtomScreen(bg);
        }
        else
        {
            bg.transform.localPosition = bgPos.endPos;
        }

        // Setting alpha to zero makes ItemMoveIn's fade to 0.8 start from fully transparent each
        // time.
        imgPanel.color = new Color(0, 0, 0, 0);
        ItemMoveIn();

        fuguangCor = StartCoroutine(GameUtils.GameObjectRotate(lighting, 0.05f, 2f));
        clickable = true;
    }

    public void ItemMoveIn()
    {
        // The background slides up only after the 0.3-second overlay fade has finished.
        imgPanel.DOFade(0.8f, 0.3f).OnComplete(() => { GameUtils.UIBottomToTargetTween(bg, bgPos.oriPos); });
    }


    public virtual void OnNextBtnClick()
    {
        if (!clickable)
        {
            return;
        }

        // Clearing clickable blocks repeated taps until ReturnGame finishes and sets it back.
        clickable = false;

        LogController.GameStagePopNextClick(ApplicationModel.Stage);

        LogModel.Instance.adPos = LogModel.Instance.adPosition.stageInter;

        // ShowInter as shown returns false, so this branch logs "not ready" and returns to the
        // game at once.
        if (!ShowInter())
        {
            LogController.GameStagePopInterAdReady(ApplicationModel.Stage, false);
            ReturnGame();
        }
        else
        {
            LogController.GameStagePopInterAdReady(ApplicationModel.Stage, true);
        }
    }

    protected virtual void ReturnGame()
    {
        // Steps run in order: slide down, then fade out, then resume play. Deactivation comes
        // last, after the tweens and the coroutine stop.
        GameUtils.UITargetToButtomTween(bg, bgPos.endPos).OnComplete(() =>
        {
            imgPanel.DOFade(0f, 0.3f).OnComplete(() =>
            {
                playController.BackGameOption();
                stageController.EffectFlyStar();
                if (fuguangCor != null)
                {
                    StopCoroutine(fuguangCor);
                }

                clickable = true;
                gameObject.SetActive(false);
            });
        });
    }


    public override void InterAdClose(object sender, System.EventArgs args)
    {
        // After the base handling, the same exit as the not-ready path runs.
        base.InterAdClose(sender, args);

        ReturnGame();
    }


    public bool ShowInter()
    {
        return false;
    }
}

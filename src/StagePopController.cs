/*
 * Runs the popup shown when a stage is passed. Awake records the start positions of the stage text
 * and icon by name, and each enable and disable resets them to zero scale, those positions and a
 * transparent close label. On enable it plays particles and a sound chosen by game type, starts
 * the animation after 0.3 s and allows clicks after 0.8 s. A click may show an interstitial, based
 * on the stage's inter-ad percent and a random roll; otherwise, or after that ad closes, the stage
 * advances, play resumes and the popup hides.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class StagePopController : GameParentScript
{
    [SerializeField]
    private GameObject stageText;
    [SerializeField]
    private GameObject closeText;

    [SerializeField]
    private PlayController playController;
    [SerializeField]
    private StageController stageController;

    [SerializeField]
    private ParticleSystem stageParticle;
    [SerializeField]
    private Animator StageAnimation;

    [SerializeField]
    private GameObject icon;

    /// <summary>
    /// Keyed by GameObject name, so if two tracked objects share a name, only the first position is
    /// kept.
    /// </summary>
    public Dictionary<string, Vector3> oriPos = new Dictionary<string, Vector3>();

    public void Awake()
    {
        if (!oriPos.ContainsKey(stageText.name))
        {
            oriPos.Add(stageText.name, stageText.transform.position);
        }
        if (!oriPos.ContainsKey(icon.name))
        {
            oriPos.Add(icon.name, icon.transform.position);
        }
    }

    public void OnEnable()
    {
        clickable = false;
        SetOriUIInfo();
        stageParticle.Play();
		if (LogModel.Instance.gametype == GameFinalData.LogGameLapsType)
		{
			MusicController.PlaySoundByName("passStage1");
		}
		else
		{
			MusicController.PlaySoundByName("passStage2");	
		}
   
        LogController.StageIn(stageController.gameStageModel.stage, stageController.gameStageModel.stage + 1);

        Sequence tempSeq = DOTween.Sequence();
        tempSeq.AppendInterval(0.3f).OnComplete(() =>
        {
            StageAnimation.Play("play");
        });

        Sequence tempSeq2 = DOTween.Sequence();
        tempSeq2.AppendInterval(0.8f).OnComplete(() =>
        {
            clickable = true;
        });

    }

    public void SetOriUIInfo()
    {
        stageText.transform.localScale = Vector3.zero;
        icon.transform.localScale = Vector3.zero;
        // Multiplying by (1,1,1,0) keeps the label's RGB and sets its alpha to zero.
        closeText.GetComponent<TextMeshProUGUI>().color = closeText.GetComponent<TextMeshProUGUI>().color * new Color(1, 1, 1, 0);

        if (oriPos.ContainsKey(stageText.name))
        {
            stageText.transform.position = oriPos[stageText.name];
        }
        if (oriPos.ContainsKey(icon.name))
        {
            icon.transform.position = oriPos[icon.name];
        }



    }
    void Start()
    {

    }

    void Update()
    {

    }


    public void OnRandomBtnClick()
    {
        if (!clickable)
        {
            return;
        }

        clickable = false;
        LogController.StageClick(stageController.gameStageModel.stage, stageController.gameStageModel.stage + 1);
        KnowFunc();

    }


    override public void InterAdClose(System.Object sender, System.EventArgs args)
    {
        base.InterAdClose(sender, args);
        ReturnGame();
    }


    void KnowFunc()
    {
        LogModel.Instance.adPos = LogModel.Instance.adPosition.stage;

        // The roll is a random float from 0 to 100, passed with the stage's interAdPercent to
        // decide whether the interstitial is shown.
        if (ApplicationModel.ShowInterAndLog(stageController.gameStageModel.interAdPercent, Random.Range(0f, 100f), LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPos, "main_inter"))
        {
            // When the ad is shown, ReturnGame waits for InterAdClose instead of running now.
            AddInterAdListener();

            WWGMADManager.Instance.ShowInter("main_inter");
        }
        else
        {
            ReturnGame();
        }
    }
    void ReturnGame()
    {
        // The stage advances before play resumes, so the game continues on the new stage's labels
        // and bar.
        stageController.ChangeStageInfo();
        playController.PassStageBackGameOption();
        gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        SetOriUIInfo();
    }
}

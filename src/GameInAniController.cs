/*
 * Slides a game screen's HUD in and out: the title, stage panel, stage box, prop buttons and, for
 * Laps, a progress bar, info text and next-lap control. Awake hides them all. SetOriInfo must then
 * run to show them and record their laid-out home positions. SetPosGameObject then parks them
 * beyond the canvas edges at zero scale and records those out positions. GameInAni and GameOutAni
 * append DOTween tweens to a caller's Sequence that move each item between its two recorded
 * positions, so both setup methods must run first and in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameInAniController : MonoBehaviour
{
    /// <summary>
    /// Only Laps, Pops, Rings and NONE change behavior below; the other values take the default
    /// path.
    /// </summary>
    public enum GameType
    {
        Laps,
        Rings,
        Cubes,
        Doku,
        Pops,
        DualMatch,
        NONE
    }

    [SerializeField] GameObject titlePanel;
    [SerializeField] GameObject stagePanel;
    [SerializeField] GameObject popshpSliders;
    [SerializeField] GameObject evenprogress;
    [SerializeField] GameObject ringsInfoText;
    [SerializeField] GameObject stageBox;
    [SerializeField] GameObject nextLap;
    [SerializeField] GameObject Canvas;
    [SerializeField] List<GameObject> propList;
    [SerializeField] GameType gameType;

    //prop原始位置
    List<Vector3> propPosList;
    //title原始位置
    Vector3 titlePos = Vector3.zero;
    /// <summary>
    /// Home positions are recorded by SetOriInfo; the progress, info and next-lap entries are set
    /// only for Laps and stay zero otherwise.
    /// </summary>
    Vector3 evenprogressPos = Vector3.zero;
    Vector3 ringsInfoTextPos = Vector3.zero;
    Vector3 stageBoxPos = Vector3.zero;
    Vector3 nextLapPos = Vector3.zero;

    //prop出框位置
    List<Vector3> propOutPosList;
    /// <summary>
    /// Off-screen targets recorded by SetPosGameObject and used by GameOutAni.
    /// </summary>
    Vector3 titleOutPos = Vector3.zero;

    Vector3 evenprogressOutPos = Vector3.zero;
    Vector3 ringsInfoTextOutPos = Vector3.zero;
    Vector3 stageBoxOutPos = Vector3.zero;
    Vector3 nextLapOutPos = Vector3.zero;

    public void SetActiveTrue()
    {
        stagePanel.SetActive(true);
        titlePanel.SetActive(true);
    }

    /// <summary>
    /// Laps-only objects are touched only for Laps, so other games can leave those fields
    /// unassigned.
    /// </summary>
    public void Awake()
    {
        stagePanel.SetActive(false);
        titlePanel.SetActive(false);
        if(gameType == GameType.Laps)
        {
            evenprogress.SetActive(false);
            ringsInfoText.SetActive(false);
            nextLap.SetActive(false);
        }
        stageBox.SetActive(false);
        foreach (var item in propList)
        {
            item.SetActive(false);
        }
    }
    void OnValidate()
    {

    }

    public void SetOriInfo()
    {
        // For Rings, this replaces propList so endless mode drops TimeFreezeProp and challenge
        // mode drops RollBackProp. In any other mode the list becomes empty. Removed props stay
        // hidden from Awake.
        if (gameType == GameType.Rings)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (var item in propList)
            {
                if (LogModel.Instance.gamemode == GameFinalData.LogEndLessMode && item.name != "TimeFreezeProp")
                {

                    list.Add(item);
                }
                else if (LogModel.Instance.gamemode == GameFinalData.LogChallengeMode && item.name != "RollBackProp")
                {

                    list.Add(item);
                }
            }
            propList = list;
        }

        // Each prop's current position becomes its home, and propPosList[i] pairs with propList[i]
        // in GameInAni.
        propPosList = new List<Vector3>(); 
        foreach (var item in propList)
        {
            item.SetActive(true);
            propPosList.Add(item.transform.position);
        }

        stagePanel.SetActive(true);
        titlePanel.SetActive(true);
        if (gameType == GameType.Laps)
        {
            evenprogress.SetActive(true);
            ringsInfoText.SetActive(true);
            evenprogressPos = evenprogress.transform.position;
            ringsInfoTextPos = ringsInfoText.transform.position;
            nextLap.SetActive(true);
            nextLapPos = nextLap.transform.position; 
        }
        stageBox.SetActive(true);
        // The stage panel and the Pops sliders start flattened to zero height; GameInAni grows
        // them back to a Y scale of 1.
        stagePanel.transform.localScale = new Vector3(1,0,1);
        if(gameType == GameType.Pops)
        {
            popshpSliders.transform.localScale = new Vector3(1, 0, 1); 
        }
        titlePos = titlePanel.transform.position;
        stageBoxPos = stageBox.transform.position;
    }

    public void SetPosGameObject()
    {
        // Canvas size in world units is the rect size times the canvas scale; the edges below are
        // taken as plus or minus width/2 and height/2 around the world origin.
        float width = 0;
        width = Canvas.GetComponent<RectTransform>().rect.width * Canvas.transform.localScale.x;
        float height = 0;
        height = Canvas.GetComponent<RectTransform>().rect.height * Canvas.transform.localScale.y;

        // The title is lifted above the top edge by its own converted height, keeping its x and z.
        titlePanel.transform.position = new Vector3(titlePos.x
         , height/2 + GetRectTransFormLocalSize(titlePanel).y, titlePos.z);
        titleOutPos = titlePanel.transform.position;
        // For Laps, the progress bar moves to the right edge and the info text to the left, each
        // raised by its own height, and next-lap drops below the bottom; all three are shrunk to
        // zero.
        if (gameType == GameType.Laps)
        {
            //进度条
            evenprogress.transform.position = new Vector3((width / 2)
            , evenprogressPos.y + GetRectTransFormLocalSize(evenprogress).y, evenprogressPos.z);
            evenprogressOutPos = evenprogress.transform.position;

            ringsInfoText.transform.position = new Vector3(-width / 2
            , ringsInfoTextPos.y + GetRectTransFormLocalSize(ringsInfoText).y, ringsInfoTextPos.z);
            ringsInfoTextOutPos = ringsInfoText.transform.position; 

            nextLap.transform.position = new Vector3(nextLapPos.x
           , -GetRectTransFormLocalSize(nextLap).y - height / 2, nextLapPos.z);
            nextLapOutPos = nextLap.transform.position; 

            ringsInfoText.transform.localScale = Vector3.zero;
            evenprogress.transform.localScale = Vector3.zero;
            nextLap.transform.localScale = Vector3.zero;
        } 
        
        stageBox.transform.position = new Vector3(-width / 2, -GetRectTransFormLocalSize(stageBox).y - height / 2, stageBoxPos.z);

        stageBoxOutPos = stageBox.transform.position;
        
        //有间距  input
        int i = 0;
        // Props go past the right edge and below the bottom, and i adds one world unit per index
        // so they spread out; for example, the third prop sits 2 units further right than the
        // first.
        propOutPosList = new List<Vector3>();
        foreach (var item in propList)
        {
            item.transform.position = new Vector3(width / 2 + GetRectTransFormLocalSize(item).x+i, -GetRectTransFormLocalSize(item).y - height / 2, item.transform.position.z);
            propOutPosList.Add(item.transform.position);
            item.transform.localScale = Vector3.zero;
            i++;
        }

        stageBox.transform.localScale = Vector3.zero; 
    }

    /// <summary>
    /// Converts a rect's size to world units with a fixed 0.0052 factor that ignores the object's
    /// scale; for example, a 200x100 rect gives 1.04 x 0.52.
    /// </summary>
    public Vector2 GetRectTransFormLocalSize(GameObject go)
    {
        Rect rect = go.GetComponent<RectTransform>().rect;
        return new Vector2(rect.width, rect.height) * 0.0052f;
    }

    /// <summary>
    /// Appends a 0.1 s pause, then the panel growing while the title moves home, then items moving
    /// home while popping to 1.1 scale and settling back to 1 over 0.3 s.
    /// </summary>
    public void GameInAni(Sequence seq)
    {
        float duration = 0.4f;

        seq.AppendInterval(0.1f);
        seq.Append(stagePanel.transform.DOScaleY(1f, duration));
        if(gameType == GameType.Pops)
        {
            seq.Join(popshpSliders.transform.DOScaleY(1f, duration));
        }
        seq.Join(titlePanel.transform.DOMove(titlePos, duration));

        if (gameType == GameType.Laps)
        {
            // Append starts a new step, so the Laps items wait for the panel step; the Joins after
            // it attach to this step. For other games, the props and stage box instead join the
            // panel step and start together with it.
            seq.Append(DOTween.Sequence().Append(evenprogress.transform.DOMove(evenprogressPos, duration))
        .Join(evenprogress.transform.DOScale(1.1f, duration)).Append(evenprogress.transform.DOScale(1f, 0.3f)));

            seq.Join(DOTween.Sequence().Append(ringsInfoText.transform.DOMove(ringsInfoTextPos, duration))
            .Join(ringsInfoText.transform.DOScale(1.1f, duration)).Append(ringsInfoText.transform.DOScale(1f, 0.3f)));

            seq.Join(DOTween.Sequence().Append(nextLap.transform.DOMove(nextLapPos, duration))
            .Join(nextLap.transform.DOScale(1.1f, duration)).Append(nextLap.transform.DOScale(1f, 0.3f)));
        }
        
        // Indexes propPosList, so SetOriInfo must have run on this same propList.
        for (int i = 0; i < propList.Count; i++)
        {
            GameObject item = propList[i];
            seq.Join(DOTween.Sequence().Append(item.transform.DOMove(propPosList[i], duration))
            .Join(item.transform.DOScale(1.1f, duration)).Append(item.transform.DOScale(1f, 0.3f)));
        }

        seq.Join(DOTween.Sequence().Append(stageBox.transform.DOMove(stageBoxPos, duration))
        .Join(stageBox.transform.DOScale(1.1f, duration)).Append(stageBox.transform.DOScale(1f, 0.3f)));
    }
    /// <summary>
    /// Every element moves to its out position while shrinking to zero, over 0.5 s; the panel
    /// flattens instead. Each tween is joined to the 0.1 s interval, so they start alongside it
    /// rather than after it. For NONE, only the interval is added.
    /// </summary>
    public void GameOutAni(Sequence seq)
    {
        float width = 0;
        width = Canvas.GetComponent<RectTransform>().rect.width * Canvas.transform.localScale.x;
        float height = 0;
        height = Canvas.GetComponent<RectTransform>().rect.height * Canvas.transform.localScale.y;

        //移动出框
        float duration = 0.5f;

        seq.AppendInterval(0.1f);

        if (gameType == GameType.NONE)
        {
            return;
        }

        for (int i = 0; i < propList.Count; i++)
        {
            Vector3 tmpPos = Vector3.zero;
            GameObject item = propList[i];

            //试错 这些都会在 区域外。
            propOutPosList.Add(item.transform.position);
            // Index i still reads the out position SetPosGameObject stored, because the line above
            // only appends entries past the original ones.
            if (item && propOutPosList != null)
            {
                tmpPos = propOutPosList[i];
                seq.Join(DOTween.Sequence().Append(item.transform.DOMove(tmpPos, duration))
                .Join(item.transform.DOScale(0f, duration)));
            }
        }
        seq.Join(DOTween.Sequence().Append(stageBox.transform.DOMove(stageBoxOutPos, duration))
             .Join(stageBox.transform.DOScale(0f, duration)));
        if (gameType == GameType.Laps)
        {
            //进度条
            seq.Join(DOTween.Sequence().Append(evenprogress.transform.DOMove(evenprogressOutPos, duration))
            .Join(evenprogress.transform.DOScale(0f, duration)));

            seq.Join(DOTween.Sequence().Append(ringsInfoText.transform.DOMove(ringsInfoTextOutPos, duration))
            .Join(ringsInfoText.transform.DOScale(0f, duration)));

            seq.Join(DOTween.Sequence().Append(nextLap.transform.DOMove(nextLapOutPos, duration))
            .Join(nextLap.transform.DOScale(0f, duration)));
        } 

        // The panel and the Pops sliders flatten to zero height, and the title returns above the
        // top edge.
        seq.Join(stagePanel.transform.DOScaleY(0f, duration));
        if (gameType == GameType.Pops)
        {
            seq.Join(popshpSliders.transform.DOScaleY(0f, duration));
        }
        seq.Join(titlePanel.transform.DOMove(titleOutPos, duration));
    }

    void Start()
    {
    }

    void Update()
    {
        
    }
}

/*
 * Plays the level-reward sequence. A progress bar shows plays made toward the current grade. When
 * that bar fills on the game-over screen, a gift animation credits stars and flies several star
 * sprites to a counter. GradeOption runs the bar and can trigger GradeGiftChangeEnable. Each
 * star's arrival calls ChangeStarNum, which counts the shown total up and pulses the counter
 * through DoTweenStarImage. Tweens carry string ids so OnDisable can kill them and destroy
 * leftover stars.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GradeController : GameParentScript
{
    /// <summary>
    /// Placement of this controller: GAME_OVER counts a play and may grant the reward, while HOME
    /// only shows the bar.
    /// </summary>
    [SerializeField] private GradePosition gradePositionEnum;
    [SerializeField] private GameObject gradegift;
    [SerializeField] private GameObject gradeLogo;
    [SerializeField] private GameObject starGene; //飞星星的生成器
    [SerializeField] private GameObject rewardStarPre; //飞星星的预制体
    [SerializeField] private GameObject aimStar; //飞的目标点
    [SerializeField] private TMPro.TextMeshProUGUI aimStarNumText; //星星数量
    /// <summary>
    /// Stars granted for the current grade; GradeOption overwrites this from the grade table before
    /// any reward runs.
    /// </summary>
    public int addStarNum; // 奖励的星星数量
    List<GameObject> flyStarList; //飞的所有星星列表
    Sequence gradeSequence;
    /// <summary>
    /// Counts star arrivals for the current reward; GradeOption and OnDisable reset it to zero.
    /// </summary>
    int addStarIndex; //飞星星的索引
    Sequence starImageSequence; //获得星星的动画
    public enum GradePosition
    {
        GAME_OVER = 1,
        HOME = 2,
    }

    public void GradeGiftChangeEnable()
    {
        // Stars are credited up front, so the total is stored before any animation plays. The
        // label starts from the old total: 10 stars plus 8 stores 18 but shows 10.
        ApplicationModel.StarNum += addStarNum;
        aimStarNumText.text = ApplicationModel.StarNum - addStarNum + "";
        gradegift.SetActive(true);
        Animator animator = gradegift.GetComponent<Animator>();
        animator.Play("play");
        ApplicationModel.CurrentGrade++;
        LogController.ObtainPluseStarLog("level_gift", "level", addStarNum);
        // 飞星星的数量
        int listSize = 1;
        // Values up to 5 end at three stars, 6 to 10 at four, 11 to 20 at five, and 30 and above
        // at six; 21 to 29 keep the initial 1.
        if (addStarNum <= 2)
        {
            listSize = addStarNum;
        }
        if (addStarNum <= 5)
        {
            listSize = 3;
        }
        else if (addStarNum <= 10)
        {
            listSize = 4;
        }
        else if (addStarNum <= 20)
        {
            listSize = 5;
        }
        else if (addStarNum >= 30)
        {
            listSize = 6;
        }
        // Stagger between stars: star i waits 0.6 + 0.2 * i seconds before it grows.
        float addTime = 0.2f;
        if (listSize == 15)
        {
            addTime = 0.2f;
        }
        if (listSize == 20)
        {
            addTime = 0.1f;
        }
        // Stars credited per arrival, rounded up: 8 stars over 4 sprites gives 2 each, 7 over 3
        // gives 3.
        int singleAddStar = (int)Mathf.Ceil(addStarNum * 1f / listSize);
        flyStarList = new List<GameObject>();
        Vector3 position = starGene.transform.localPosition;
        // World position, since DOPath and DOMove below move in world space.
        Vector3 aimPosition = aimStar.transform.position;
        for (int i = 0; i < listSize; i++)
        {
            int index1 = UnityEngine.Random.Range(-40, 40);
            int index2 = UnityEngine.Random.Range(-30, 0);
            // Integer Random.Range excludes its max, so offsets run -40 to 39 horizontally and -30
            // to -1 vertically from the generator's local position.
            GameObject go = Instantiate(rewardStarPre, this.transform);
            flyStarList.Add(go);
            go.transform.localPosition = new Vector3(position.x + index1, position.y + index2, position.z);
            // Starts invisible; the DOScale step grows it after its delay.
            go.transform.localScale = Vector3.zero;
        }
        gradeSequence = DOTween.Sequence();
        gradeSequence.stringId = "gradeSequence";
        int listCount = flyStarList.Count;
        for (int i = 0; i < listCount; i++)
        {
            Sequence seqStar = DOTween.Sequence();
            seqStar.stringId = "singlestartween";
            var go = flyStarList[i];
            seqStar.AppendInterval(0.6f + addTime * i);
            seqStar.Append(go.transform.DOScale(0.5f, 1f));
            // Curves through the midpoint to the target, shifted up or down by up to 0.3; its
            // completion counts this star's arrival.
            seqStar.Append(go.transform.DOPath(new Vector3[] { ((go.transform.position + aimPosition) / 2) + (Vector3.down * UnityEngine.Random.Range(-0.3f, 0.3f)), aimPosition }, 0.6f, PathType.CatmullRom, PathMode.Sidescroller2D).OnComplete(() =>
            {
                ChangeStarNum(listCount, singleAddStar);
            }));
            // After arriving, the star stays on the target while it grows to full size and spins
            // one full turn.
            seqStar.Append(go.transform.DOMove(aimPosition, 0.6f));
            seqStar.Join(go.transform.DOScale(1, 0.6f));
            seqStar.Join(go.transform.DORotate(Vector3.back * 360, 0.6f, RotateMode.FastBeyond360));
            // Join runs all star sequences in parallel; the stagger comes only from each one's
            // interval, so the whole sequence ends with the last star.
            gradeSequence.Join(seqStar);
        }
        // Once every star has landed, the logo bar and grade text move on to the new grade, which
        // was already advanced above.
        gradeSequence.OnComplete(() =>
        {
            gradeLogo.GetComponent<GradeLogoController>().SetGradeBarToLeft();
            gradeLogo.GetComponent<GradeLogoController>().ChangeGradeText();
            gradeSequence = null;
        });
    }

    /// <summary>
    /// Shows the total minus the share still in flight. With StarNum 18 and four stars of 2,
    /// arrivals show 12, 14 and 16, then the last sets 18 exactly, absorbing any rounding from the
    /// ceiling.
    /// </summary>
    public void ChangeStarNum(int listCount,int singleAddStar)
    {
        addStarIndex++;
        if(addStarIndex< listCount)
        {
            aimStarNumText.text = ApplicationModel.StarNum - singleAddStar * (listCount - addStarIndex) + "";
        }
        else
        {
            aimStarNumText.text = "" + ApplicationModel.StarNum;
        }
        MusicController.PlaySoundByName("flystar");
        DoTweenStarImage();
    }

    /// <summary>
    /// Pulses the counter icon. A pulse that is still running is restarted rather than stacked, and
    /// a finished one clears the reference so the next call builds a new sequence.
    /// </summary>
    public void DoTweenStarImage()
    {
        if(starImageSequence!=null)
        {
            starImageSequence.Restart();
            starImageSequence.stringId = "starImageSequence";
        }
        else
        {
            starImageSequence = DOTween.Sequence().Append(aimStar.transform.DOScale(1.5f, 0.3f)).Append(aimStar.transform.DOScale(1f, 0.3f)).OnComplete(() =>
            {
                starImageSequence = null;
            });
            // The id lets OnDisable kill the pulse.
            starImageSequence.stringId = "starImageSequence";
        }
    }
 
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnDisable()
    {
        // Kills by id every tween this controller tags, including the bar tween from GradeOption,
        // so no completion callback runs while the object is disabled.
        DOTween.Kill("gradeSequence");
        DOTween.Kill("gradeBarTween");
        DOTween.Kill("singlestartween");
        DOTween.Kill("starImageSequence");
        if (flyStarList!=null)
        {
            foreach(GameObject go in flyStarList)
            {
                // Unity's bool check skips stars that were already destroyed.
                if(go)
                {
                    Destroy(go);
                }
            }
        }
        // The next reward counts arrivals from zero.
        addStarIndex = 0;
    }

    void OnEnable()
    {
        // On the game-over screen the gift starts hidden and the bar is not started here; on other
        // placements the bar runs on enable.
        if (gradePositionEnum == GradePosition.GAME_OVER)
        {
            gradegift.SetActive(false);
        }
        else
        {
            GradeOption();
        }
        
    }

    //关卡奖励的转动条
    public void GradeOption()
    {
        // Clears stars left by an earlier reward.
        if (flyStarList != null)
        {
            foreach (GameObject go in flyStarList)
            {
                if (go)
                {
                    Destroy(go);
                }
            }
        }
        // CurrentGrade indexes the grade table directly, so it must be below gradeList's count.
        var grade = ApplicationModel.gradeList[ApplicationModel.CurrentGrade];
        addStarNum = grade.star;
        if (gradePositionEnum == GradePosition.GAME_OVER)
        {
            // Counts this play toward the grade, capped at grade.time: with time 3 and 2 plays
            // recorded it becomes 3, then stays there.
            if (grade.time > ApplicationModel.CurrentGradePlayTime)
            {
                ApplicationModel.CurrentGradePlayTime++;
            }
        }
        gradeLogo.GetComponent<GradeLogoController>().ChangeGradeText();
        // Bar fill from plays done against plays needed.
        var gradeBarTween = gradeLogo.GetComponent<GradeLogoController>().GradeBarTween(ApplicationModel.CurrentGradePlayTime, grade.time);
        gradeBarTween.stringId = "gradeBarTween";
        gradeBarTween.OnComplete(() =>
        {
            // Reward only on the game-over screen, below grade 50, and once the count has reached
            // the requirement; the reward then advances CurrentGrade.
            if (gradePositionEnum == GradePosition.GAME_OVER&& ApplicationModel.CurrentGrade < 50)
            {
                if (grade.time == ApplicationModel.CurrentGradePlayTime)
                {
                    GradeGiftChangeEnable();
                }
            }
        });
        // Arrival counting restarts for this grade.
        addStarIndex = 0;
    }
}

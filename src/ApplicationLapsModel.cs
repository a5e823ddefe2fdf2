/*
 * Holds the static state for the laps mode: circle and merge counters, prop and resurrection
 * counters, the tutorial step and flag, elapsed play time, and score and spawn tables loaded from
 * JSON. The static constructor restores the tutorial step and flag from player preferences through
 * their properties, then loads the tables. The counter properties raise change events on
 * assignment, and the tutorial properties save to preferences. Updates must therefore go through
 * the properties, not the public tutorial fields, for listeners to see them and for the values to
 * be kept. GetBaseStar turns ApplicationModel.Score into stars from the loaded table.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/**
 * 游戏数据类
 */
public class ApplicationLapsModel : MonoBehaviour
{
    public static bool RunningLapPause;
    public static List<LapsBornInfo> LapsBornInfoList;
    public static List<LapsBornInfo> LapsBornInfoListA;
    public static List<LapsBornInfo> LapsBornInfoListB;
    public static string CurrentModel;

    //绕圆圈次数
    private static int circleNum;

    //连续合成次数
    private static int continueMergeNum;

    //商店买一赠二消除得星星数量
    public static int addStar = 0;
    //消除音乐卡片需要花费多少星星
    public static int BombPropCostStarNum;

    //消除卡片使用多少次
    private static int bombPropUseTime = 0;
    public static List<ScoreMappStar> ScoreMappStarList;
    //观看视频复活使用次数
    public static int resurrectionVideoTime = 0;

    //钻石复活需要多少颗星星
    public static int ResurrectionCostStar;

    //钻石复活使用次数
    private static int resurrectionTime = 0;
    public static int LapBallMaxNum;
    public static float playLapsTimeNotBackHome = 0;

    //引导步骤
    public static int lapsLearnStep = 0;
    public static bool bombPropLearn = false;

    //圆环达到一定圈数代理
    public static event CircleComplete OnCircleComplete;

    public delegate void CircleComplete(int num);

    //连续合成次数变化代理

    public static event ContinueMergeNumChange OnContinueMergeNumChange;

    public delegate void ContinueMergeNumChange(int num);

    //使用消除道具次数变化代理
    public static event BombPropUseTimeChange OnBombPropUseTimeChange;

    public delegate void BombPropUseTimeChange(int useTime);

    //钻石复活使用时间变化代理
    public static event ResurrectionTimeChange OnResurrectionTimeChange;

    public delegate void ResurrectionTimeChange(int time);

    static ApplicationLapsModel()
    {
        // Loading through the setters writes the values just read straight back to preferences;
        // any stored flag other than 1 counts as false.
        LapsLearnStep = GameUtils.GetPreInt(GameFinalData.LapsLearnStepKey);
        BombPropLearn = GameUtils.GetPreInt(LapsFinalData.learnbombPropKey) == 1 ? true : false;
        // A missing JSON resource makes Resources.Load return null and the static constructor
        // throw, after which the type cannot be used.
        LoadOrInit();
    }

    public static int LapsLearnStep
    {
        get { return lapsLearnStep; }
        set
        {
            lapsLearnStep = value;
            GameUtils.SavePrefInt(GameFinalData.LapsLearnStepKey, lapsLearnStep);
        }
    }

    public static bool BombPropLearn
    {
        get { return bombPropLearn; }
        set
        {
            bombPropLearn = value;
            if (bombPropLearn == true)
            {
                GameUtils.SavePrefInt(LapsFinalData.learnbombPropKey, 1);
            }
            else
            {
                GameUtils.SavePrefInt(LapsFinalData.learnbombPropKey, 0);
            }
        }
    }

    public static int ResurrectionTime
    {
        get { return resurrectionTime; }
        set
        {
            resurrectionTime = value;
            if (OnResurrectionTimeChange != null)
            {
                OnResurrectionTimeChange(resurrectionTime);
            }
        }
    }

    public static int BombPropUseTime
    {
        get { return bombPropUseTime; }
        set
        {
            bombPropUseTime = value;
            if (OnBombPropUseTimeChange != null)
            {
                OnBombPropUseTimeChange(bombPropUseTime);
            }
        }
    }

    public static int ContinueMergeNum
    {
        get { return continueMergeNum; }
        set
        {
            continueMergeNum = value;
            if (OnContinueMergeNumChange != null)
            {
                OnContinueMergeNumChange(continueMergeNum);
            }
        }
    }

    public static int CirCleNum
    {
        get { return circleNum; }
        set
        {
            // Negative values are ignored, but the event still fires with the kept count; setting
            // -1 when the count is 3 leaves it at 3 and notifies with 3.
            if (value >= 0)
            {
                circleNum = value;
            }

            if (OnCircleComplete != null)
            {
                OnCircleComplete(circleNum);
            }
        }
    }


    public static void addPlayLapsTimeNotBackHome(float time)
    {
        // Adds up the time passed in; within this class, only LoadOrInit resets it to 0.
        playLapsTimeNotBackHome += time;
    }

    /**
     * 根据分数计算所得星星的数量
     */

    public static int GetBaseStar()
    {
        // Uses the same lookup as the cubes model, but against the laps score table. A score of 0
        // returns 0, the first entry whose MaxScore is at least the score wins, and the last entry
        // covers every larger score.
        int score = ApplicationModel.Score;
        if (score == 0)
        {
            return 0;
        }

        List<ScoreMappStar> scoreMappStarList = ScoreMappStarList;

        for (int i = 0; i < scoreMappStarList.Count; i++)
        {
            ScoreMappStar scoreMappStar = scoreMappStarList[i];
            if (i == scoreMappStarList.Count - 1)
            {
                return scoreMappStar.StarNum;
            }
            else
            {
                if (score <= scoreMappStar.MaxScore)
                {
                    return scoreMappStar.StarNum;
                }
            }
        }

        // Reached only when the table is empty.
        return 0;
    }

    private static void LoadOrInit()
    {
        // Cleared on every load, before the A and B spawn tables and the score table are read.
        playLapsTimeNotBackHome = 0;
        #region
        TextAsset lapsValueJsonA = Resources.Load<TextAsset>("Json/Laps/lapsValueA");
        LapsBornInfoListA = JsonConvert.DeserializeObject<List<LapsBornInfo>>(lapsValueJsonA.text);
        TextAsset lapsValueJsonB = Resources.Load<TextAsset>("Json/Laps/lapsValueB");
        LapsBornInfoListB = JsonConvert.DeserializeObject<List<LapsBornInfo>>(lapsValueJsonB.text);
        TextAsset scoreMappStarJson = Resources.Load<TextAsset>("Json/Laps/LapsScoreMappStar");
        ScoreMappStarList = JsonConvert.DeserializeObject<List<ScoreMappStar>>(scoreMappStarJson.text);
        #endregion
    }
}

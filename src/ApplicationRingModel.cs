/*
 * Holds static state for the ring game modes: ring-spawn tables and a score-to-star table loaded
 * from JSON resources, ring colours parsed from hex strings, star costs and use counts for props,
 * and tutorial flags kept in preferences. The static constructor restores the three learn flags
 * and then calls LoadOrInit, so the first access to any static member loads everything. The
 * use-count and resurrection setters raise static events so listeners can react to each change.
 * GetBaseStar converts ApplicationModel.Score into stars using the loaded table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class ApplicationRingModel : MonoBehaviour
{
    public static List<RingGameInfoObjects.BornRingInfo> RingEndLessBornRingInfoList;

    public static List<RingGameInfoObjects.BornRingInfo> RingTimeBornRingInfoList;

    public static List<Color> ringColorList;

    public static String CurrentModel;

    public static int addStar;

    public static int SameColorPropCostStar;

    private static int sameColorPropUseTime;

    public static int TimeFreezePropCostStar;

    private static int timeFreezePropUseTime;

    public static int RollBackPropCostStar;

    private static int rollBackPropUseTime;

    public static int ResurrectionCostStar;

    private static int resurrectionTime;
    public static int resurrectionVideoTime;

    public static List<ScoreMappStar> ScoreMappStarList;

    public static bool RingsTimeModelPauseWaring;

    public static float playRingsTimeNotBackHome = 0;

    private static bool learnSameColorProp;

    private static bool learnRollBackProp;

    private static bool learnTimeFreezeProp;

    /// <summary>
    /// Each learn-flag setter updates the field and also stores 1 or 0 under its preference key, so
    /// the flag survives restarts.
    /// </summary>
    public static bool LearnSameColorProp
    {
        get
        {
            return learnSameColorProp;
        }
        set
        {
            learnSameColorProp = value;
            if (value)
            {
                GameUtils.SavePrefInt(RingsFinalData.learnSameColorPropKey, 1);
            }
            else
            {
                GameUtils.SavePrefInt(RingsFinalData.learnSameColorPropKey, 0);
            }
        }
    }

    public static bool LearnRollBackProp
    {
        get
        {
            return learnRollBackProp;
        }
        set
        {
            learnRollBackProp = value;
            if (value)
            {
                GameUtils.SavePrefInt(RingsFinalData.learnRollBackPropKey, 1);
            }
            else
            {
                GameUtils.SavePrefInt(RingsFinalData.learnRollBackPropKey, 0);
            }
        }
    }

    public static bool LearnTimeFreezeProp
    {
        get
        {
            return learnTimeFreezeProp;
        }
        set
        {
            learnTimeFreezeProp = value;
            if (value)
            {
                GameUtils.SavePrefInt(RingsFinalData.learnTimeFreezePropKey, 1);
            }
            else
            {
                GameUtils.SavePrefInt(RingsFinalData.learnTimeFreezePropKey, 0);
            }
        }
    }

    public static int ResurrectionTime
    {
        get
        {
            return resurrectionTime;
        }
        set
        {
            resurrectionTime = value;
            // The null check skips the call when nothing has subscribed, because invoking a null
            // event would throw.
            if (OnResurrectionTimeChange != null)
            {
                OnResurrectionTimeChange(resurrectionTime);
            }
        }
    }

    public static int SameColorPropUseTime
    {
        get
        {
            return sameColorPropUseTime;
        }
        set
        {
            sameColorPropUseTime = value;
            if (OnSameColorPropUseTimeChange != null)
            {
                OnSameColorPropUseTimeChange(sameColorPropUseTime);
            }
        }
    }


    public static int TimeFreezePropUseTime
    {
        get
        {
            return timeFreezePropUseTime;
        }
        set
        {
            timeFreezePropUseTime = value;
            if (OnTimeFreezePropUseTimeChange != null)
            {
                OnTimeFreezePropUseTimeChange(timeFreezePropUseTime);
            }
        }
    }

    public static int RollBackPropUseTime
    {
        get
        {
            return rollBackPropUseTime;
        }
        set
        {
            rollBackPropUseTime = value;
            if (OnRollBackPropUseTimeChange != null)
            {
                OnRollBackPropUseTimeChange(rollBackPropUseTime);
            }
        }
    }

    public delegate void ResurrectionTimeChange(int time);

    public static event ResurrectionTimeChange OnResurrectionTimeChange;

    public delegate void SameColorPropUseTimeChange(int useTime);

    public static event SameColorPropUseTimeChange OnSameColorPropUseTimeChange;

    public delegate void TimeFreezePropUseTimeChange(int useTime);

    public static event TimeFreezePropUseTimeChange OnTimeFreezePropUseTimeChange;

    public delegate void RollBackPropUseTimeChange(int useTime);

    public static event RollBackPropUseTimeChange OnRollBackPropUseTimeChange;

    static ApplicationRingModel()
    {
        // Any stored value other than 1, including a key never saved, reads as false. Because this
        // goes through the setter, the value is also written back to preferences at startup.
        LearnSameColorProp = GameUtils.GetPreInt(RingsFinalData.learnSameColorPropKey) == 1 ? true : false;
        LearnRollBackProp = GameUtils.GetPreInt(RingsFinalData.learnRollBackPropKey) == 1 ? true : false;
        LearnTimeFreezeProp = GameUtils.GetPreInt(RingsFinalData.learnTimeFreezePropKey) == 1 ? true : false;
        // Runs after the flags are restored, so the colours and JSON tables are filled before any
        // other static member is used.
        LoadOrInit();
    }


    /// <summary>
    /// A score of 0 returns 0 stars. Otherwise entries are checked in list order and the first
    /// whose MaxScore is at least the score wins. For example, with entries (100, 1 star), (300, 2)
    /// and (500, 3), a score of 250 gives 2.
    /// </summary>
    public static int GetBaseStar()
    {
        int score = ApplicationModel.Score;
        if (score == 0)
        {
            return 0;
        }
        List<ScoreMappStar> lists = ScoreMappStarList;
        for (int i = 0; i < lists.Count; i++)
        {
            ScoreMappStar star = lists[i];
            // The last entry is returned before its MaxScore is checked, so it catches every
            // higher score. In the example above, 900 still gives 3 stars.
            if (i == lists.Count - 1)
            {
                return star.StarNum;
            }
            if (score <= star.MaxScore)
            {
                return star.StarNum;
            }
        }
        // Reached only when the table is empty.
        return 0;
    }

    public static void addPlayRingsTimeNotBackHome(float time)
    {
        // Adds up play time across calls; LoadOrInit resets it to 0.
        playRingsTimeNotBackHome += time;
    }

    private static void InitRingColorList()
    {
        ringColorList = new List<Color>();
        string[] colors = RingsFinalData.colors;
        foreach (string item in colors)
        {
            // Colours keep the order of RingsFinalData.colors, so a colour's index matches its
            // position in that array.
            ringColorList.Add(GameUtils.HtmlHexStringToColor(item));
        }
    }

    private static void LoadOrInit()
    {
        InitRingColorList();
        playRingsTimeNotBackHome = 0;
        // Resources.Load paths are relative to a Resources folder and leave out the file
        // extension.
        TextAsset asset = Resources.Load<TextAsset>("Json/Rings/bornRing");
        RingEndLessBornRingInfoList = JsonConvert.DeserializeObject<List<RingGameInfoObjects.BornRingInfo>>(asset.text);
        TextAsset asset2 = Resources.Load<TextAsset>("Json/Rings/bornRingTime");
        RingTimeBornRingInfoList = JsonConvert.DeserializeObject<List<RingGameInfoObjects.BornRingInfo>>(asset2.text);
        TextAsset textAsset = Resources.Load<TextAsset>("Json/Rings/RingsScoreMappStar");
        ScoreMappStarList = JsonConvert.DeserializeObject<List<ScoreMappStar>>(textAsset.text);
    }
}

/*
 * Holds the static state for the cubes mode: prop costs and use counters, tutorial flags and step,
 * elapsed play time, and two tables loaded from JSON resources. The static constructor calls
 * LoadOrInit before any static member is first used, so the tables and saved preferences are in
 * place before GetBaseStar or the tutorial properties are read. The tutorial values are written to
 * player preferences by their setters. The three use counters raise change events instead and are
 * not saved. GetBaseStar turns the shared ApplicationModel.Score into stars using the loaded score
 * table.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/**
 * 游戏数据类
 */
public class ApplicationCubesModel : MonoBehaviour
{
    public static List<CubesSame> CubesSameList;

    //商店买一赠二消除得星星数量
    public static int addStar = 0;

    public static int bombCubeNum = 0;
    public static string CurrentModel;

    //消灭发光方块需要花费多少星星
    public static int LightningPropCostStarNum;
    /// <summary>
    /// Read and written through LightningPropUseTime so that subscribers hear of each change.
    /// </summary>
    private static int lightningPropUseTime = 0;

    //吸铁石需要多少星星
    public static int MagnetPropCostStarNum;

    //吸铁石使用次数
    private static int magnetPropUseTime = 0;

    public static int resurrectionVideoTime = 0;

    //钻石复活需要多少颗星星
    public static int ResurrectionCostStar;

    //钻石复活使用次数
    private static int resurrectionTime = 0;
    public static List<ScoreMappStar> ScoreMappStarList;
    public static float playCubesTimeNotBackHome = 0;
    /// <summary>
    /// Filled by LoadOrInit with keys 0 to 6, each mapped to itself.
    /// </summary>
    public static Dictionary<int, int> emptyCubeMapUpRow = new Dictionary<int, int>();
    private static int cubesLearnStep = 0;
    private static bool learnLightningProp = false;
    private static bool learnMagnetProp = false;

    //闪电道具使用次数变化代理
    public static event LightningPropUseTimeChange OnLightningPropUseTimeChange;

    public delegate void LightningPropUseTimeChange(int useTime);

    //吸铁石使用时间变化代理
    public static event MagnetPropUseTimeChange OnMagnetPropUseTimeChange;

    public delegate void MagnetPropUseTimeChange(int useTime);

    //钻石复活使用时间变化代理
    public static event ResurrectionTimeChange OnResurrectionTimeChange;

    public delegate void ResurrectionTimeChange(int time);

    static ApplicationCubesModel()
    {
        // Runs once, before the first static access; if a JSON resource is missing, the static
        // constructor throws and the type cannot be used afterwards.
        LoadOrInit();
    }

    public static bool LearnLightningProp
    {
        get
        {
            return learnLightningProp;
        }
        set
        {
            learnLightningProp = value;
            // Stored as 1 or 0, and LoadOrInit reads any nonzero stored value back as true.
            if (learnLightningProp == true)
            {
                GameUtils.SavePrefInt(CubeFinalData.LearnLightningPropKey, 1);
            }
            else
            {
                GameUtils.SavePrefInt(CubeFinalData.LearnLightningPropKey, 0);
            }
        }
    }

    public static bool LearnMagnetProp
    {
        get
        {
            return learnMagnetProp;
        }
        set
        {
            learnMagnetProp = value;
            if (learnMagnetProp == true)
            {
                GameUtils.SavePrefInt(CubeFinalData.LearnMagnetPropKey, 1);
            }
            else
            {
                GameUtils.SavePrefInt(CubeFinalData.LearnMagnetPropKey, 0);
            }
        }
    }

    public static void addPlayCubesTimeNotBackHome(float time)
    {
        playCubesTimeNotBackHome += time;
    }

    //引导步骤
    public static int CubesLearnStep
    {
        get { return cubesLearnStep; }
        set
        {
            cubesLearnStep = value;
            GameUtils.SavePrefInt(GameFinalData.CubesLearnStepKey, cubesLearnStep);
        }
    }

    public static int ResurrectionTime
    {
        get { return resurrectionTime; }
        set
        {
            resurrectionTime = value;
            // The null check skips the call when no handler is subscribed; the event fires on
            // every assignment, even when the value is unchanged.
            if (OnResurrectionTimeChange != null)
            {
                OnResurrectionTimeChange(resurrectionTime);
            }
        }
    }

    public static int LightningPropUseTime
    {
        get { return lightningPropUseTime; }
        set
        {
            lightningPropUseTime = value;
            if (OnLightningPropUseTimeChange != null)
            {
                OnLightningPropUseTimeChange(lightningPropUseTime);
            }
        }
    }

    public static int MagnetPropUseTime
    {
        get { return magnetPropUseTime; }
        set
        {
            magnetPropUseTime = value;
            if (OnMagnetPropUseTimeChange != null)
            {
                OnMagnetPropUseTimeChange(magnetPropUseTime);
            }
        }
    }

    /**
     * 根据分数计算所得星星的数量
     */
    public static int GetBaseStar()
    {
        // A score of 0 gives no stars without looking at the table.
        int score = ApplicationModel.Score;
        if (score == 0)
        {
            return 0;
        }

        List<ScoreMappStar> scoreMappStarList = ScoreMappStarList;

        // Entries are checked in list order, and the first whose MaxScore is at least the score
        // wins; the last entry is returned whatever its MaxScore, so it covers every higher score.
        // With limits 100 and 300 followed by a last entry, a score of 250 gets the second entry's
        // stars and a score of 500 gets the last entry's.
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

    public static void startGameInit()
    {
        // Only the bomb counter is reset here; the other counters keep their values.
        bombCubeNum = 0;
    }

    public static void LoadOrInit()
    {
        // Public, so it can be called again; each call clears the elapsed time and replaces both
        // tables with freshly loaded lists.
        playCubesTimeNotBackHome = 0;
        // Assigning through the property writes the value just read back to preferences; the
        // magnet flag on the next line is set on the field, so nothing is written for it.
        LearnLightningProp = GameUtils.GetPreInt(CubeFinalData.LearnLightningPropKey) == 0 ? false : true;
        learnMagnetProp = GameUtils.GetPreInt(CubeFinalData.LearnMagnetPropKey) == 0 ? false : true;
        CubesLearnStep = GameUtils.GetPreInt(GameFinalData.CubesLearnStepKey);
        emptyCubeMapUpRow[0] = 0;
        emptyCubeMapUpRow[1] = 1;
        emptyCubeMapUpRow[2] = 2;
        emptyCubeMapUpRow[3] = 3;
        emptyCubeMapUpRow[4] = 4;
        emptyCubeMapUpRow[5] = 5;
        emptyCubeMapUpRow[6] = 6;
        #region
        // Resources.Load returns null for a missing asset, and reading .text would then throw.
        TextAsset cubesSameJson = Resources.Load<TextAsset>("Json/Cubes/cubesData");
        CubesSameList = JsonConvert.DeserializeObject<List<CubesSame>>(cubesSameJson.text);
        TextAsset scoreMappStarJson = Resources.Load<TextAsset>("Json/Cubes/CubesScoreMappStar");
        ScoreMappStarList = JsonConvert.DeserializeObject<List<ScoreMappStar>>(scoreMappStarJson.text);
        #endregion
    }

}

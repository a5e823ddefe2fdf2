/*
 * Holds the game's process-wide state as static members: star balance, scores, per-mode play
 * counts, audio switches, purchase offers, daily gift and sign-in data, and grade and stage
 * tables. The static constructor loads the sign-in data first, then everything else from
 * PlayerPrefs and a bundled grade JSON resource, and last picks a language code from the system
 * language. Most property setters write through to PlayerPrefs and raise a static event so
 * listeners can react. Score, HighScore, ResurrectionTime and HaveGiftPackage only raise events
 * and are not saved here. Time-based features compare stored timestamps against UTC or local clock
 * helpers to roll offers, gift cooldowns and daily counters over.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ApplicationModel : MonoBehaviour
{
    /// <summary>
    /// Reference time for AdShowCheckTime, compared against the UTC seconds helper; starting at -1
    /// lets the very first check pass.
    /// </summary>
    public static double preAdShowTime = -1;
    public static float preStageSinceTime = 0;

    public static float screenW = UnityEngine.Screen.width;

    public static float screenH = UnityEngine.Screen.height;

    /// <summary>
    /// Height-to-width ratio computed once at type initialization from the captured screen size.
    /// For example, 1920 high by 1080 wide gives about 1.78. Later size or orientation changes are
    /// not reflected.
    /// </summary>
    public static float HvsW = screenH / screenW;

    /// <summary>
    /// Backing field for StarNum. LoadOrInit fills it directly from prefs, which skips the setter's
    /// clamping and its event.
    /// </summary>
    static int starNum = 0;

    public static string Language;

    public static bool playLapsGame = false;

    public static bool playLoopsGame = false;

    public static bool playCubesGame = false;

    public static bool resurrentStore = false;

    public static bool openMusic = true;

    public static bool openBgMusic = true;

    public static SPOffer currSPOffer;

    public static List<IAPItem> IapItemList;

    public static List<SPOffer> spOfferList;

    /// <summary>
    /// Anchor for the six-hour offer rotation in TryToResetCurrentSpOffer. It is read from prefs,
    /// or set to the current UTC timestamp when the key is absent, so the rotation then counts from
    /// this launch.
    /// </summary>
    public static int loginTime = 0;

    /// <summary>
    /// UTC seconds of the last special-offer purchase, held only in memory. It starts at 0 on each
    /// launch, so the six-hour lockout in TryToResetCurrentSpOffer does not hold back the rotation
    /// at startup.
    /// </summary>
    static int lastPurchaseSPTime;

    static bool haveGiftPackage;

    static List<String> userPlayGameTypeList;

    static int lapsPlayTime;

    static int ringsPlayTime;

    static int cubesPlayTime;

    static int popsPlayTime;

    static int dualmatchPlayTime;

    static int gamePlayTime;

    static string lastPlayGame;
    public static bool gameOverAddStarDouble = false;
    /// <summary>
    /// Current score, kept only in memory; change it through Score so HighScore and listeners stay
    /// in step.
    /// </summary>
    static int score;

    static int highScore;

    public static int continuousDays;

    static int signConditionPlayTime;

    public static int addStar;

    public static int ResurrectionCostStar;

    static int resurrectionTime;

    public static int resurrectionVideoTime = 0;
    /// <summary>
    /// Classic takes the implicit value 0 and the rest are numbered explicitly from 1, so a stored
    /// 0 casts back to Classic.
    /// </summary>
    public enum GameType
    {
        Classic,
        LAPS = 1,
        CUBES = 2,
        RINGS = 3,
        DOKU = 4,
        POPS = 5,
        DUALMATCH = 6
    }

    /// <summary>
    /// Numbering starts at 1, so default(Gamemode), which is 0, matches no named member.
    /// </summary>
    public enum Gamemode
    {
        ENDLESS = 1,
        CHALLENGE = 2
    }



    /// <summary>
    /// Replaced in LoadOrInit by the list parsed from the Json/grade resource.
    /// </summary>
    public static List<Grade> gradeList = new List<Grade>();

    public static int currentGrade;

    public static int currentGradePlayTime;

    public static bool UnlockGradePop = false;

    /// <summary>
    /// Runs once before any static member is first used. All static field initializers have already
    /// run by then, so SetStageMappStep inside LoadOrInit replaces the empty stage lists. InitSign
    /// goes first so the sign-in fields are loaded before the rest. Any language other than the
    /// three Chinese variants falls back to en_us.
    /// </summary>
    static ApplicationModel()
    {
        InitSign();
        LoadOrInit();
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                Language = "zh_cn";
                break;
            case SystemLanguage.ChineseTraditional:
                Language = "zh_tw";
                break;
            case SystemLanguage.Chinese:
                Language = "zh_cn";
                break;
            default:
                Language = "en_us";
                break;
        }
    }

    #region Event

    /// <summary>
    /// Each event is raised synchronously from its matching setter or method, and every raise
    /// checks first that a handler is attached.
    /// </summary>
    public static event HaveGiftPackageChange OnHaveGiftPackageChange;

    public static event StarNumChange OnStarNumChange;

    public static event SPOfferPurchased OnSPOfferPurchased;

    public static event GiftStateChange OnGiftStateChange;

    public static event ScoreChange OnScoreChange;

    public static event HighScoreChange OnHighScoreChange;

    public static event ResurrectionTimeChange OnResurrectionTimeChange;

    public static event CurrentGradeChange OnCurrentGradeChange;

    #endregion Event

    public delegate void HaveGiftPackageChange();

    public delegate void StarNumChange(int star);

    public delegate void SPOfferPurchased();

    public delegate void GiftStateChange(bool ready);

    /// <summary>
    /// Score passes the change in score here, not the new total, despite the parameter name.
    /// </summary>
    public delegate void ScoreChange(int to);

    public delegate void HighScoreChange(int to);

    public delegate void ResurrectionTimeChange(int time);

    public delegate void CurrentGradeChange(int grade);

    #region property

    /// <summary>
    /// Assigning this also assigns InAppIngoreFocus. A true value therefore also stamps
    /// LastPreResumeTime, while false clears both flags and leaves the timestamp unchanged.
    /// </summary>
    public static bool InAppPurchaseClick
    {
        set
        {
            inAppPurchaseClick = value;
            InAppIngoreFocus = value;
        }
        get
        {
            return inAppPurchaseClick;
        }
    }

    /// <summary>
    /// Only a true assignment records the local time into LastPreResumeTime. Writing the public
    /// field inAppIngoreFocus directly skips that stamp.
    /// </summary>
    public static bool InAppIngoreFocus
    {
        set
        {
            inAppIngoreFocus = value;
            if (value)
                LastPreResumeTime = (long)GameUtils.GetLocalSecondTime();
        }
        get
        {
            return inAppIngoreFocus;
        }
    }

    public static int StageGiftClickTime
    {
        set
        {
            stageGiftClickTime = value;
            GameUtils.SavePrefInt("stageGiftClickTime", stageGiftClickTime);
        }
        get
        {
            return stageGiftClickTime;
        }
    }

    /// <summary>
    /// Saved on every assignment, after which OnCurrentGradeChange receives the new grade.
    /// </summary>
    public static int CurrentGrade
    {
        set
        {
            currentGrade = value;
            GameUtils.SavePrefInt("currentGrade", currentGrade);
            if (OnCurrentGradeChange != null)
            {
                OnCurrentGradeChange(currentGrade);
            }
        }
        get
        {
            return currentGrade;
        }
    }

    /// <summary>
    /// Kept only in memory; each assignment is announced with the new count.
    /// </summary>
    public static int ResurrectionTime
    {
        set
        {
            resurrectionTime = value;
            if (OnResurrectionTimeChange != null)
            {
                OnResurrectionTimeChange(resurrectionTime);
            }
        }
        get
        {
            return resurrectionTime;
        }
    }

    public static int SignConditionPlayTime
    {
        set
        {
            signConditionPlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.SignConditionPlayTimeKey, signConditionPlayTime);
        }
        get
        {
            return signConditionPlayTime;
        }
    }

    public static int CurrentGradePlayTime
    {
        set
        {
            currentGradePlayTime = value;
            GameUtils.SavePrefInt("currentGradePlayTime", currentGradePlayTime);
        }
        get
        {
            return currentGradePlayTime;
        }
    }

    /// <summary>
    /// Computes the delta before overwriting: going from 40 to 55 gives 15. If 55 beats a high
    /// score of 30, HighScore is set first, so OnHighScoreChange(55) fires before
    /// OnScoreChange(15). Lowering the score passes a negative delta and never lowers HighScore.
    /// </summary>
    public static int Score
    {
        set
        {
            int added = value - score;
            score = value;
            if (score > highScore) HighScore = score;
            if (OnScoreChange != null)
            {
                OnScoreChange(added);
            }
        }
        get
        {
            return score;
        }
    }

    /// <summary>
    /// Assigns without comparing, so callers can lower it. Nothing here saves it.
    /// </summary>
    public static int HighScore
    {
        set
        {
            highScore = value;
            if (OnHighScoreChange != null)
            {
                OnHighScoreChange(highScore);
            }
        }
        get
        {
            return highScore;
        }
    }

    /// <summary>
    /// Saved under LastPlayGameKey on each assignment, and read back into the field by LoadOrInit.
    /// </summary>
    public static string LastPlayGame
    {
        set
        {
            lastPlayGame = value;
            GameUtils.SavePreString(GameFinalData.LastPlayGameKey, value);
        }
        get
        {
            return lastPlayGame;
        }
    }

    /// <summary>
    /// Each play-count property like this one stores the value and saves it under its own key.
    /// LoadOrInit reads the fields back directly without re-saving.
    /// </summary>
    public static int LapsPlayTime
    {
        set
        {
            lapsPlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.LapsPlayTimeKey, lapsPlayTime);
        }
        get
        {
            return lapsPlayTime;
        }
    }

    public static int GamePlayTime
    {
        set
        {
            gamePlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.GamePlayTimeKey, gamePlayTime);
        }
        get
        {
            return gamePlayTime;
        }
    }

    /// <summary>
    /// LoadOrInit uses this setter only when the key is missing, which seeds the count at 1 and
    /// saves it.
    /// </summary>
    public static int CountForShowStageBoxPop
    {
        set
        {
            countForShowStageBoxPop = value;
            GameUtils.SavePrefInt("countForShowStageBoxPop", countForShowStageBoxPop);
        }
        get
        {
            return countForShowStageBoxPop;
        }
    }

    public static int Stage;

    public static int CubesPlayTime
    {
        set
        {
            cubesPlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.CubesPlayTimeKey, cubesPlayTime);
        }
        get
        {
            return cubesPlayTime;
        }
    }

    public static int RingsPlayTime
    {
        set
        {
            ringsPlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.RingsPlayTimeKey, ringsPlayTime);
        }
        get
        {
            return ringsPlayTime;
        }
    }

    public static int PopsPlayTime
    {
        set
        {
            popsPlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.PopsPlayTimeKey, popsPlayTime);
        }
        get
        {
            return popsPlayTime;
        }
    }

    public static int DualMatchPlayTime
    {
        set
        {
            dualmatchPlayTime = value;
            GameUtils.SavePrefInt(GameFinalData.DualMatchPlayTime, dualmatchPlayTime);
        }
        get
        {
            return dualmatchPlayTime;
        }
    }

    #endregion property

    /// <summary>
    /// Looks up the purchase item by the current offer's index. That index must be a valid position
    /// in IapItemList (0 to 2 with the list built in LoadOrInit), and currSPOffer must already be
    /// set.
    /// </summary>
    public static string getCurrentSpOfferName()
    {
        return IapItemList[currSPOffer.index].name;
    }

    private static int countForShowStageBoxPop;

    public static List<StageMappStep> LapsStageMappStepList = new List<StageMappStep>();

    public static List<StageMappStep> RingsStageMappStepList = new List<StageMappStep>();

    public static List<StageMappStep> CubesStageMappStepList = new List<StageMappStep>();

    public static List<StageMappStep> PopsStageMappStepList = new List<StageMappStep>();
    #region Daliy Home Gift

    /// <summary>
    /// Negative values clamp to 0, and any value above 200000 is replaced by 3000. So 250000
    /// becomes 3000, while 200000 itself is kept. The result is saved under totalStarNumName before
    /// OnStarNumChange receives it.
    /// </summary>
    public static int StarNum
    {
        set
        {
            if (value < 0)
            {
                starNum = 0;
            }
            else
            {
                starNum = value;
            }
            if (starNum > 200000)
            {
                starNum = 3000;
            }
            GameUtils.SavePrefInt(GameFinalData.totalStarNumName, starNum);
            if (OnStarNumChange != null)
            {
                OnStarNumChange(starNum);
            }
        }
        get
        {
            return starNum;
        }
    }

    /// <summary>
    /// Kept in memory only. The event carries no argument, so handlers read this property to learn
    /// the new state.
    /// </summary>
    public static bool HaveGiftPackage
    {
        set
        {
            haveGiftPackage = value;
            if (OnHaveGiftPackageChange != null)
            {
                OnHaveGiftPackageChange();
            }
        }
        get
        {
            return haveGiftPackage;
        }
    }

    /// <summary>
    /// Marks the current offer bought and saves it under currentSPOffer, so after a restart it
    /// reloads as purchased until its ending passes. The purchase time goes only to
    /// lastPurchaseSPTime. While that time is within six hours, TryToResetCurrentSpOffer leaves the
    /// offer in place.
    /// </summary>
    public static void MarkPurchaseSPOffer()
    {
        currSPOffer.purchased = true;
        string jsonData = JsonConvert.SerializeObject(currSPOffer);
        PlayerPrefs.SetString("currentSPOffer", jsonData);
        lastPurchaseSPTime = (int)GameUtils.GetUTCCurrentTimeStamp(false);
        if (OnSPOfferPurchased != null)
        {
            OnSPOfferPurchased();
        }
    }

    /// <summary>
    /// Wraps the list in a one-entry dictionary keyed userPlayGameTypeList before serializing.
    /// LoadOrInit unwraps the same key, so the two must stay in step. Changing the returned list
    /// without assigning it back saves nothing.
    /// </summary>
    public static List<String> UserPlayGameTypeList
    {
        set {
            userPlayGameTypeList = value;
            Dictionary<string, List<string>> userlistData = new Dictionary<string, List<string>>();
            userlistData.Add("userPlayGameTypeList", userPlayGameTypeList);
            PlayerPrefs.SetString("userPlayGameTypeList", JsonConvert.SerializeObject(userlistData));
        }
        get { return userPlayGameTypeList; }
    }

    /// <summary>
    /// Seconds left until the offer's ending, as a difference of UTC timestamps, formatted in the
    /// second style. After the ending passes, the difference is negative.
    /// </summary>
    public static string GetSPOfferCntStr()
    {
        int dis = currSPOffer.ending - (int)GameUtils.GetUTCCurrentTimeStamp(false);
        return GameUtils.TimeFormateStr(dis, "second");
    }

    /// <summary>
    /// Written with Unity's JsonUtility but read back in InitDaliyHomeGift with Newtonsoft, so the
    /// type's fields must serialize under the same names in both.
    /// </summary>
    public static DaliyHomeGift DaliyHomeGift
    {
        set
        {
            daliyHomeGift = value;
            PlayerPrefs.SetString("daliyHomeGift", JsonUtility.ToJson(daliyHomeGift));
        }
        get
        {
            return daliyHomeGift;
        }
    }

    /// <summary>
    /// Records one claim. It stamps the UTC time the next cooldown counts from, advances currentNum
    /// to the next interval, marks today as checked, saves, and then reports the gift as not ready.
    /// With the default intervals, the second gift opens 30 seconds after the first claim and the
    /// third 900 seconds after the second.
    /// </summary>
    public static void ResetGiftCnt()
    {
        daliyHomeGift.lastGiftCoolTime = (long)GameUtils.GetUTCCurrentTimeStamp(false);
        daliyHomeGift.currentNum++;
        daliyHomeGift.lastDailyCheckDate = (long)GameUtils.GetLocalCurrentDateSeconds();
        PlayerPrefs.SetString("daliyHomeGift", JsonUtility.ToJson(daliyHomeGift));
        if (OnGiftStateChange != null)
        {
            OnGiftStateChange(false);
        }
    }

    /// <summary>
    /// A stored record from an earlier local day, whose lastDailyCheckDate is below today's date
    /// seconds, is replaced by a fresh one, which restarts the claim count each day. A record from
    /// today is kept as loaded.
    /// </summary>
    public static void InitDaliyHomeGift()
    {
        if (PlayerPrefs.HasKey("daliyHomeGift"))
        {
            daliyHomeGift = JsonConvert.DeserializeObject<DaliyHomeGift>(PlayerPrefs.GetString("daliyHomeGift"));
            if (daliyHomeGift.lastDailyCheckDate < (long)GameUtils.GetLocalCurrentDateSeconds())
            {
                InitDaliyHomeGiftInfo();
            }
        }
        else
        {
            InitDaliyHomeGiftInfo();
        }
    }

    /// <summary>
    /// Fresh daily state: three gifts, none claimed, and cooldowns of 0, 30 and 900 seconds, one
    /// per claim index. intervalsecond needs at least dailyGiftNum entries, because the countdown
    /// methods index it by currentNum. A lastGiftCoolTime of 0 with a first interval of 0 makes the
    /// first gift available at once.
    /// </summary>
    public static void InitDaliyHomeGiftInfo()
    {
        daliyHomeGift = new DaliyHomeGift().DailyGiftNum(3).CurrentNum(0).
                LastDailyCheckDate((long)GameUtils.GetLocalCurrentDateSeconds()).
                LastGiftCoolTime(0L).
                Intervalsecond(new List<int>() { 0, 30, 900 });
        PlayerPrefs.SetString("daliyHomeGift", JsonUtility.ToJson(daliyHomeGift));
    }

    /// <summary>
    /// Returns the seconds until the next gift, never negative. Once all gifts are claimed on the
    /// same day it returns 0, the same as for a ready gift, so callers must check currentNum to
    /// tell the two apart. On a later day it resets the record first. Example: a claim at UTC 1000
    /// moves currentNum to 1, and at 1010 the result is 1000 + 30 - 1010 = 20.
    /// </summary>
    public static long GetHomeGiftWFCnt()
    {
        if (daliyHomeGift.currentNum > daliyHomeGift.dailyGiftNum - 1)
        {
            if (daliyHomeGift.lastDailyCheckDate == (long)GameUtils.GetLocalCurrentDateSeconds())
            {
                return 0;
            }
            InitDaliyHomeGiftInfo();
        }
        long dis = daliyHomeGift.lastGiftCoolTime + daliyHomeGift.intervalsecond[daliyHomeGift.currentNum] - (long)GameUtils.GetUTCCurrentTimeStamp(false);
        return (dis > 0) ? dis : 0;
    }

    /// <summary>
    /// Turns a remaining-seconds value into a fraction of the current interval. For example, 450
    /// seconds left at currentNum 2 gives 450 / 900 = 0.5. Once every gift is claimed, it returns
    /// 0.
    /// </summary>
    public static float GetHomeGiftWFCntPer(int dis)
    {
        if (daliyHomeGift.currentNum < daliyHomeGift.dailyGiftNum)
        {
            return dis / (1f * daliyHomeGift.intervalsecond[daliyHomeGift.currentNum]);
        }
        return 0;
    }

    /// <summary>
    /// Has three distinct results: an empty string when all gifts are claimed, a countdown in the
    /// MS style while cooling down, and null when the gift is ready. Unlike GetHomeGiftWFCnt, it
    /// never resets the record on a new day.
    /// </summary>
    public static string GetWFCntStr()
    {
        if (daliyHomeGift.currentNum > daliyHomeGift.dailyGiftNum - 1)
        {
            return string.Empty;
        }
        long dis = daliyHomeGift.lastGiftCoolTime + daliyHomeGift.intervalsecond[daliyHomeGift.currentNum] - (long)GameUtils.GetUTCCurrentTimeStamp(false);
        if (dis > 0)
        {
            return GameUtils.TimeFormateStr((int)dis, "MS");
        }
        return null;
    }

    /// <summary>
    /// Decides whether an interstitial may be shown and logs the outcome, but shows nothing itself.
    /// The result is true only when ads are not removed, firstNum is greater than secondNum, and an
    /// interstitial is ready for the given scene. When the first two checks pass, readiness is
    /// logged either way and a show event only on true; otherwise only the debug line is written.
    /// </summary>
    public static bool ShowInterAndLog(float firstNum,
        float secondNum,
        string gametype,
        string gamemodel,
        string position, string scense = "main_inter")
    {
        bool result = false;
        
        if (!WWGMADManager.Instance.AdRemoved &&
            firstNum > secondNum)
        {
            if (WWGMADManager.Instance.IsInterReady(scense))
            {
                result = true;
                StatisticsController.Instance.LogInterAdException(gametype, gamemodel, position,true, scense);
                StatisticsController.Instance.LogInterAdShow(gametype, gamemodel, position);
            }
            else
            {
                StatisticsController.Instance.LogInterAdException(gametype, gamemodel, position,false, scense);
            }
            
        }
        DebugUtils.DebugLog("ShowInterAndLog gametype="+gametype+", gamemode="+gamemodel+",position="+position+",scense=" +scense
            +",showad==="+result);
        return result;
    }

    #endregion Daliy Home Gift

    /// <summary>
    /// Builds four fixed stage tables, one per mode. A new list is created before each table, so
    /// the four fields never share an instance. Laps, Rings and Cubes hold entries numbered 1 to 11
    /// in their first argument, and Pops holds 1 to 29.
    /// </summary>
    static void SetStageMappStep()
    {
        List<StageMappStep> currGameTypeStageMasterStepList = new List<StageMappStep>();
        currGameTypeStageMasterStepList.Add(new StageMappStep(1, 6, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(2, 6, 100));
        currGameTypeStageMasterStepList.Add(new StageMappStep(3, 7, 50));
        currGameTypeStageMasterStepList.Add(new StageMappStep(4, 7, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(5, 6, 50));
        currGameTypeStageMasterStepList.Add(new StageMappStep(6, 6, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(7, 7, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(8, 7, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(9, 6, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(10, 6, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(11, 6, 0));
        LapsStageMappStepList = currGameTypeStageMasterStepList;
        currGameTypeStageMasterStepList = new List<StageMappStep>();
        currGameTypeStageMasterStepList.Add(new StageMappStep(1, 6, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(2, 6, 100));
        currGameTypeStageMasterStepList.Add(new StageMappStep(3, 7, 50));
        currGameTypeStageMasterStepList.Add(new StageMappStep(4, 7, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(5, 7, 50));
        currGameTypeStageMasterStepList.Add(new StageMappStep(6, 8, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(7, 8, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(8, 8, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(9, 8, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(10, 8, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(11, 8, 0));
        RingsStageMappStepList = currGameTypeStageMasterStepList;
        currGameTypeStageMasterStepList = new List<StageMappStep>();
        currGameTypeStageMasterStepList.Add(new StageMappStep(1, 80, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(2, 150, 100));
        currGameTypeStageMasterStepList.Add(new StageMappStep(3, 170, 50));
        currGameTypeStageMasterStepList.Add(new StageMappStep(4, 350, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(5, 750, 50));
        currGameTypeStageMasterStepList.Add(new StageMappStep(6, 1000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(7, 1000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(8, 1000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(9, 1000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(10, 1000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(11, 1000, 0));
        CubesStageMappStepList = currGameTypeStageMasterStepList;
        currGameTypeStageMasterStepList = new List<StageMappStep>();
        currGameTypeStageMasterStepList.Add(new StageMappStep(1, 800, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(2, 800, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(3, 1400, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(4, 2000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(5, 3000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(6, 3000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(7, 6000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(8, 7000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(9, 9000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(10, 9000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(11, 10000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(12, 11000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(13, 13000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(14, 16000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(15, 16000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(16, 16000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(17, 16000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(18, 16000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(19, 18000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(20, 18000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(21, 18000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(22, 25000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(23, 25000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(24, 52000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(25, 32000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(26, 46000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(27, 29000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(28, 26000, 0));
        currGameTypeStageMasterStepList.Add(new StageMappStep(29, 26000, 0));
        PopsStageMappStepList = currGameTypeStageMasterStepList;
    }

    /// <summary>
    /// Uses the value stored under FirstLoginStarNumKey as a once-only marker. While it reads 0,
    /// the grant amount is stored there, added through StarNum (which saves and raises
    /// OnStarNumChange), and logged. Later calls find the stored amount and do nothing.
    /// </summary>
    public static void FirstLogPluseStar()
    {
        if (GameUtils.GetPreInt(GameFinalData.FirstLoginStarNumKey) == 0)
        {
            GameUtils.SavePrefInt(GameFinalData.FirstLoginStarNumKey, GameFinalData.FirstLoginStarNum);
            StarNum = StarNum + GameFinalData.FirstLoginStarNum;
            LogController.FirstLoginObtainStarLog(GameFinalData.FirstLoginStarNum);
        }
    }

    /// <summary>
    /// Called once from the static constructor and fills every persisted field. Most values are
    /// read straight into backing fields, but StageGiftClickTime, CountForShowStageBoxPop when
    /// missing, and CurrentGrade go through their setters and are written back at once. The offer
    /// lists are built before the saved offer is checked, because TryToResetCurrentSpOffer picks
    /// from spOfferList.
    /// </summary>
    private static void LoadOrInit()
    {
        InitDaliyHomeGift();
        starNum = GameUtils.GetPreInt(GameFinalData.totalStarNumName);
        // A stored 0 means music is on and any other value means off; the background music switch
        // below follows the same rule.
        if (GameUtils.GetPreInt(GameFinalData.musicOpenKey) == 0)
        {
            openMusic = true;
        }
        else
        {
            openMusic = false;
        }
        if (PlayerPrefs.HasKey("userPlayGameTypeList"))
        {

            DebugUtils.DebugLog("userPlayGameTypeList prefab====================================" + PlayerPrefs.GetString("userPlayGameTypeList"));
            // Expects the one-entry dictionary written by the UserPlayGameTypeList setter, and
            // takes the list from its single key.
            Dictionary<string, List<string>> dic = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(PlayerPrefs.GetString("userPlayGameTypeList"));
            DebugUtils.DebugLog("dic====================================" + dic.ToString());
            userPlayGameTypeList = dic["userPlayGameTypeList"];
        }
        else
        {
            userPlayGameTypeList = new List<string>();
        }
        if (GameUtils.GetPreInt(GameFinalData.musicBgOpenKey) == 0)
        {
            openBgMusic = true;
        }
        else
        {
            openBgMusic = false;
        }

        if (PlayerPrefs.HasKey("stageGiftClickTime"))
        {
            // Goes through the setter, so the value just read is saved again under the same key.
            StageGiftClickTime = PlayerPrefs.GetInt("stageGiftClickTime");
        }
        else
        {
            StageGiftClickTime = 0;
        }
        if (PlayerPrefs.HasKey("loginTime"))
        {
            loginTime = PlayerPrefs.GetInt("loginTime");
        }
        else
        {
            loginTime = (int)GameUtils.GetUTCCurrentTimeStamp(false);
        }
        lastPlayGame = GameUtils.GetPreString(GameFinalData.LastPlayGameKey);

        lapsPlayTime = GameUtils.GetPreInt(GameFinalData.LapsPlayTimeKey);
        ringsPlayTime = GameUtils.GetPreInt(GameFinalData.RingsPlayTimeKey);
        cubesPlayTime = GameUtils.GetPreInt(GameFinalData.CubesPlayTimeKey);
        gamePlayTime = GameUtils.GetPreInt(GameFinalData.GamePlayTimeKey);
        if (PlayerPrefs.HasKey("countForShowStageBoxPop"))
        {
            countForShowStageBoxPop = PlayerPrefs.GetInt("countForShowStageBoxPop");
        }
        else
        {
            CountForShowStageBoxPop = 1;
        }
        popsPlayTime = GameUtils.GetPreInt(GameFinalData.PopsPlayTimeKey);
        dualmatchPlayTime = GameUtils.GetPreInt(GameFinalData.DualMatchPlayTime);
        IapItemList = new List<IAPItem>() {
                new IAPItem("120star",1, 0.99f, 6,120, 0, false),
                new IAPItem("660star",5,4.99f,30,660,0, false),
                new IAPItem("3120star",20,19.99f,128,3120,0, false)
        };
        spOfferList = new List<SPOffer>() { new SPOffer(4.99f, 3,600,240,0,false,1,40,true,"660star"),
                                            new SPOffer(19.99f,2,2560,1040,0,false,2,40,true,"3120star")};
        if (PlayerPrefs.HasKey("currentSPOffer"))
        {
            string jsonData = PlayerPrefs.GetString("currentSPOffer");
            SPOffer sPOffer = JsonConvert.DeserializeObject<SPOffer>(jsonData);
            currSPOffer = sPOffer;
            // A saved offer whose ending is in the past is replaced by the rotation. An unexpired
            // one is kept as stored, including its purchased flag.
            if (currSPOffer.ending < (int)GameUtils.GetUTCCurrentTimeStamp(false))
            {
                TryToResetCurrentSpOffer();
            }
        }
        else
        {
            TryToResetCurrentSpOffer();
        }
        if (PlayerPrefs.HasKey("currentGrade"))
        {
            // Set through the property, so the grade is saved and announced; a missing key starts
            // at grade 1.
            CurrentGrade = PlayerPrefs.GetInt("currentGrade");
        }
        else
        {
            CurrentGrade = 1;
        }
        if (PlayerPrefs.HasKey("currentGradePlayTime"))
        {
            currentGradePlayTime = PlayerPrefs.GetInt("currentGradePlayTime");
        }
        else
        {
            currentGradePlayTime = 0;
        }
        // Only the presence of the key matters here; its stored value is never read.
        if (PlayerPrefs.HasKey("unlockGradePop"))
        {
            UnlockGradePop = true;
        }
        else
        {
            UnlockGradePop = false;
        }

        InitResetDailyDailyNetworkTipsPop();
        // Grades come from a bundled text resource parsed with Newtonsoft, replacing the empty
        // initial list.
        TextAsset gradesText = Resources.Load<TextAsset>("Json/grade");
        gradeList = JsonConvert.DeserializeObject<List<Grade>>(gradesText.text);
        SetStageMappStep();
    }

    /// <summary>
    /// Rotates between the two special offers in six-hour (21600-second) slots counted from
    /// loginTime, unless an offer was bought in the last six hours. Example: with loginTime 1000
    /// and now 31000, dis is 30000 and cnt is 1, so spOfferList[1] is chosen with ending 1000 + 2 ×
    /// 21600 = 44200. Even slots pick spOfferList[0]. The chosen offer is marked unbought and
    /// saved.
    /// </summary>
    public static void TryToResetCurrentSpOffer()
    {
        int curr = (int)GameUtils.GetUTCCurrentTimeStamp(false);
        if (curr - lastPurchaseSPTime < 21600)
        {
            return;
        }
        int dis = curr - loginTime;
        int cnt = dis / 21600;
        int offerIndex = cnt % 2;
        currSPOffer = spOfferList[offerIndex];
        currSPOffer.ending = loginTime + (cnt + 1) * 21600;
        currSPOffer.purchased = false;
        string jsonData = JsonConvert.SerializeObject(currSPOffer);
        PlayerPrefs.SetString("currentSPOffer", jsonData);
    }

    /// <summary>
    /// Loads the last sign-in date saved by SaveLastDailyCheckDate. Without one, a fixed past local
    /// date is used, so DaySinceLastDailyCheck starts out well above zero. The streak and the sign
    /// condition play count come straight from prefs, bypassing the saving setter.
    /// </summary>
    public static void InitSign()
    {
        if (PlayerPrefs.HasKey("lastdailycheck"))
        {
            string jsonData = PlayerPrefs.GetString("lastdailycheck");
            lastDailyCheckDate = JsonConvert.DeserializeObject<DateTime>(jsonData);
        }
        else
        {
            lastDailyCheckDate = new DateTime(2018, 11, 5, 2, 0, 0, DateTimeKind.Local);
        }
        continuousDays = GameUtils.GetPreInt("continuousdays");
        signConditionPlayTime = GameUtils.GetPreInt(GameFinalData.SignConditionPlayTimeKey);
    }

    /// <summary>
    /// Set during LoadOrInit by InitDaliyHomeGift. The gift methods dereference it without a null
    /// check.
    /// </summary>
    static DaliyHomeGift daliyHomeGift;

    public static DateTime lastStageBoxPopDate;

    public static int stageBoxPopTime;

    public static DateTime lastDailyCheckDate;

    /// <summary>
    /// Compares local calendar dates only, so a check at 23:50 followed by a call at 00:10 the next
    /// day gives 1.
    /// </summary>
    public static int DaySinceLastDailyCheck()
    {
        return (System.DateTime.Now.Date - lastDailyCheckDate.Date).Days;
    }

    /// <summary>
    /// True once at least 60 seconds separate the current UTC seconds from preAdShowTime.
    /// </summary>
    public static bool AdShowCheckTime()
    {
        return GameUtils.GetUTCCurrentSecondsTimeStamp() - preAdShowTime >= 60.0;
    }

    /// <summary>
    /// Loads or seeds the pop date and daily count, then resets the count once at least 24 hours
    /// have passed since the stored date. TimeSpan.Days counts whole elapsed days, not calendar
    /// days. So a pop at 10:00 followed by a call at 09:00 the next day keeps the count.
    /// </summary>
    public static void StageBoxPopDataInit()
    {
        if (PlayerPrefs.HasKey("lastStageBoxPopDate"))
        {
            string jsonData = PlayerPrefs.GetString("lastStageBoxPopDate");
            lastStageBoxPopDate = JsonConvert.DeserializeObject<DateTime>(jsonData);
            if (PlayerPrefs.HasKey("stageBoxPopTime"))
            {
                stageBoxPopTime = PlayerPrefs.GetInt("stageBoxPopTime");
            }
            else
            {
                stageBoxPopTime = 0;
                PlayerPrefs.SetInt("stageBoxPopTime", stageBoxPopTime);
            }
        }
        else
        {
            lastStageBoxPopDate = System.DateTime.Now;
            stageBoxPopTime = 0;
            string jsonData = JsonConvert.SerializeObject(lastStageBoxPopDate);
            PlayerPrefs.SetString("lastStageBoxPopDate", jsonData);
            PlayerPrefs.SetInt("stageBoxPopTime", stageBoxPopTime);
        }
        if ((System.DateTime.Now - lastStageBoxPopDate).Days > 0)
        {
            lastStageBoxPopDate = System.DateTime.Now;
            stageBoxPopTime = 0;
            string jsonData = JsonConvert.SerializeObject(lastStageBoxPopDate);
            PlayerPrefs.SetString("lastStageBoxPopDate", jsonData);
            PlayerPrefs.SetInt("stageBoxPopTime", stageBoxPopTime);
        }
    }

    public static bool CheckStagePoxPop()
    {
        // Allows the pop while fewer than three have been counted since the last reset.
        return stageBoxPopTime < 3;
    }

    /// <summary>
    /// The only place lastDailyCheckDate is written to prefs. doDailyCheck and resetDaiyCheck
    /// change it in memory only, so this must run after them for the date to survive a restart.
    /// </summary>
    public static void SaveLastDailyCheckDate()
    {
        string jsonData = JsonConvert.SerializeObject(lastDailyCheckDate);
        PlayerPrefs.SetString("lastdailycheck", jsonData);
    }

    /// <summary>
    /// Records a sign-in at the current local time. It clears the sign condition play count through
    /// its saving setter, then extends the streak and saves the new count.
    /// </summary>
    public static void doDailyCheck()
    {
        lastDailyCheckDate = DateTime.Now;
        SignConditionPlayTime = 0;
        continuousDays++;
        PlayerPrefs.SetInt("continuousdays", continuousDays);
    }

    /// <summary>
    /// Restarts the streak at 0 and stamps the current time, leaving SignConditionPlayTime
    /// untouched.
    /// </summary>
    public static void resetDaiyCheck()
    {
        lastDailyCheckDate = DateTime.Now;
        continuousDays = 0;
        PlayerPrefs.SetInt("continuousdays", continuousDays);
    }

    /// <summary>
    /// Per-day record of network tip requests: a count plus day, last-request and first-request
    /// stamps. The parameterless constructor is the one used for deserialization and by the chained
    /// setters that build fresh records.
    /// </summary>
    public class DailyNetworkTipsPop
    {
        public int time;
               public long lastDailyCheckDate;
        public long lastRequestTimeStamp;
        public long firstRequestTimeStamp;
        public DailyNetworkTipsPop()
        {
        }
        /// <summary>
        /// firstRequestTimeStamp arrives as an int and is widened to the long field.
        /// </summary>
        public DailyNetworkTipsPop(int time, long lastDailyCheckDate, long lastRequestTimeStamp, int firstRequestTimeStamp)
        {
            this.time = time;
            this.lastDailyCheckDate = lastDailyCheckDate;
            this.lastRequestTimeStamp = lastRequestTimeStamp;
            this.firstRequestTimeStamp = firstRequestTimeStamp;
        }


        public DailyNetworkTipsPop SetTime(int time)
        {
            this.time = time; return this;
        }
        public DailyNetworkTipsPop SetLastDailyCheckDate(long lastDailyCheckDate)
        {
            this.lastDailyCheckDate = lastDailyCheckDate; return this;
        }
        public DailyNetworkTipsPop SetLastRequestTimeStamp(long lastRequestTimeStamp)
        {
            this.lastRequestTimeStamp = lastRequestTimeStamp; return this;
        }
        public DailyNetworkTipsPop SetFirstRequestTimeStamp(long firstRequestTimeStamp)
        {
            this.firstRequestTimeStamp = firstRequestTimeStamp; return this;
        }
    }

    public static DailyNetworkTipsPop dailyNetworkTipsPop;

    /// <summary>
    /// Loads the record on first use if it is still null. Once more than 86400 seconds separate
    /// today's date value from firstRequestTimeStamp, it swaps in an empty record and saves that.
    /// </summary>
    public static DailyNetworkTipsPop DailyNetworkTipsPops
    {
        get
        {
            if (dailyNetworkTipsPop == null)
            {
                InitResetDailyDailyNetworkTipsPop();
            }
            else
            {
                if ((long)GameUtils.GetLocalCurrentDateSeconds() - dailyNetworkTipsPop.firstRequestTimeStamp > 86400L)
                {
                    dailyNetworkTipsPop = new DailyNetworkTipsPop().SetTime(0).
                 SetLastDailyCheckDate((long)GameUtils.GetLocalCurrentDateSeconds()).
                SetLastRequestTimeStamp(0).
                SetFirstRequestTimeStamp(0);
                    PlayerPrefs.SetString("dailyNetworkTipsPop", JsonUtility.ToJson(dailyNetworkTipsPop));
                }
            }
            return dailyNetworkTipsPop;
        }
    }

    /// <summary>
    /// Counts one more request. The first request of a record also stamps firstRequestTimeStamp,
    /// which starts the 86400-second window the getter checks. Every call refreshes the day and
    /// last-request stamps and saves. It dereferences dailyNetworkTipsPop, so it relies on
    /// LoadOrInit or the getter having set it.
    /// </summary>
    public static void ResetDailyNetworkTipsPop()
    {
        dailyNetworkTipsPop.time++;
        if (dailyNetworkTipsPop.time == 1)
        {
            dailyNetworkTipsPop.firstRequestTimeStamp = (long)GameUtils.GetLocalSecondTime();
        }
        dailyNetworkTipsPop.lastDailyCheckDate = (long)GameUtils.GetLocalCurrentDateSeconds();
        dailyNetworkTipsPop.lastRequestTimeStamp = (long)GameUtils.GetLocalSecondTime();
        PlayerPrefs.SetString("dailyNetworkTipsPop", JsonUtility.ToJson(dailyNetworkTipsPop));
    }

    /// <summary>
    /// Keeps a stored record only if it was made today. A record from an earlier day, or no record
    /// at all, is replaced by an empty one and saved. Like the gift data, it is written with
    /// JsonUtility and read with Newtonsoft.
    /// </summary>
    public static void InitResetDailyDailyNetworkTipsPop()
    {
        if (PlayerPrefs.HasKey("dailyNetworkTipsPop"))
        {
            string jsonData = PlayerPrefs.GetString("dailyNetworkTipsPop");
            dailyNetworkTipsPop = JsonConvert.DeserializeObject<DailyNetworkTipsPop>(jsonData);
            if (dailyNetworkTipsPop.lastDailyCheckDate < (long)GameUtils.GetLocalCurrentDateSeconds())
            {
                dailyNetworkTipsPop = new DailyNetworkTipsPop().SetTime(0).
                SetLastDailyCheckDate((long)GameUtils.GetLocalCurrentDateSeconds()).
               SetLastRequestTimeStamp(0).
               SetFirstRequestTimeStamp(0);
                PlayerPrefs.SetString("dailyNetworkTipsPop", JsonUtility.ToJson(dailyNetworkTipsPop));
            }
        }
        else
        {
            dailyNetworkTipsPop = new DailyNetworkTipsPop().SetTime(0).
               SetLastDailyCheckDate((long)GameUtils.GetLocalCurrentDateSeconds()).
              SetLastRequestTimeStamp(0).
              SetFirstRequestTimeStamp(0);
            PlayerPrefs.SetString("dailyNetworkTipsPop", JsonUtility.ToJson(dailyNetworkTipsPop));
        }
    }

    /// <summary>
    /// Public backing field for InAppIngoreFocus; writing it directly does not stamp
    /// LastPreResumeTime.
    /// </summary>
    public static bool inAppIngoreFocus;

    public static bool inAppPurchaseClick;

    /// <summary>
    /// Local seconds recorded whenever InAppIngoreFocus is switched on, and 0 until that first
    /// happens.
    /// </summary>
    public static long LastPreResumeTime = 0;

    /// <summary>
    /// Backing field for StageGiftClickTime; direct writes here are not saved to prefs.
    /// </summary>
    public static int stageGiftClickTime;
}

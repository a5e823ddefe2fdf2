/*
 * A central table of static tuning values and key strings shared across the games: star rewards
 * and multipliers, ad log field values, per-game key names, game names and scene names. Every
 * field is public static and none is readonly, so any code can change a value at runtime and all
 * readers then see it. The component itself does no work.
 */
using UnityEngine;

public class GameFinalData : MonoBehaviour
{
    /// <summary>
    /// 游戏结束 礼包赠送星星数量
    /// </summary>
    public static int GameOverGiftStar = 15;

    /// <summary>
    /// [在RankRewardPopupPanel] 玩家参与了排行榜里面某个玩法之后，免费获得的星星数量
    /// </summary>
    public static int PlayGameFreeVideoStar = 15;

    /// <summary>
    /// [在home]阶段里面分享之后开启BLOCKS玩法的解锁时间阶段在这里配置
    /// </summary>
    public static int ChallengUnlockGrade = 5;

    /// <summary>
    /// 签到随着时间增加，
    /// </summary>
    public static int[] SignStarNum = {10,15,15,20,20,25, 50};

    /// <summary>
    /// 复活弹出倒计时的倒计时时长，由10秒缩短到8秒
    /// </summary>
    public static float resurrentShowTime = 8;

    /// <summary>
    /// 日志字段 星星数量
    /// </summary>
    public static string totalStarNumName = "totalStarNum";

    /// <summary>
    /// 日志字段 是否移除广告
    /// </summary>
    public static string NoAdsName = "noAds";

    /// <summary>
    /// 日志字段 广告
    /// </summary>
    public static string BannerAdName = "banner";

    /// <summary>
    /// 日志字段 广告
    /// </summary>
    public static string InterAdName = "inter";

    /// <summary>
    /// 日志字段 广告
    /// </summary>
    public static string RewardAdName = "reward";

    /// <summary>
    /// 日志字段 广告失败原因 还没准备好
    /// </summary>
    public static string failAdResonNotReady = "not_ready";

    /// <summary>
    /// 日志字段 显示广告检测信息 广告准备好了
    /// </summary>
    public static string showAdExpectionReady = "ready";

    /// <summary>
    /// 日志字段 显示广告检测信息 没准备好广告
    /// </summary>
    public static string showAdExpectionNotReady = "not_ready";

    /// <summary>
    /// 日志字段 显示广告检测信息 没出广告
    /// </summary>
    public static string showAdExpectionNoRatio = "no_ratio";

    /// <summary>
    /// 日志字段 显示广告检测信息 去广告了
    /// </summary>
    public static string showAdExpectionAdRemoved = "ad_removed";
        
    /// <summary>
    /// 日志字段 显示广告检测信息 没有点击 fb
    /// </summary>
    public static string showAdExpectionNoClick = "no_click";

    /// <summary>
    /// 结算界面查看广告返回星星的倍数
    /// </summary>
    public static int GameOverSeeVideoStarMutiple = 2;
    /// <summary>
    /// 使用道具后，实际消耗的星星数量是原来的2倍
    /// </summary>
    public static int LimitedTimeOfferSeeVideoMutiple = 2;

    /// <summary>
    /// 使用单个道具，花费星星数量是2倍
    /// </summary>
    public static int PropUseOneCostStarMultiple = 2;
    
    /// <summary>
    /// Text加体积动画时间
    /// </summary>
    public static float addScoreTextDuration= 0.3f;

    //复活的基础星星数量
    public static int ResurrectionBaseCostStar = 15;

    /// <summary>
    /// Key names for a per-game play-mode count; Lolo has a key here but no matching total below.
    /// </summary>
    public static string LapsPlayModelNumKey = "lapsPlayModelNum";
    public static string CubesPlayModelNumKey = "cubesPlayModelNum";
    public static string LoloPlayModelNumKey = "loloPlayModelNum";
    public static string RingsPlayModelNumKey = "ringsPlayModelNum";

    /// <summary>
    /// Mode totals for three of the games, each set to 2.
    /// </summary>
    public static int LapsPlayModelTotalNum = 2;
    public static int RingsPlayModelTotalNum = 2;
    public static int CubesPlayModelTotalNum = 2;

    /// <summary>
    /// Key names for each game's mode names, paired with the count keys above.
    /// </summary>
    public static string LapsPlayModelNamesKey = "lapsPlayModelNames";
    public static string CubesPlayModelNamesKey = "cubesPlayModelNames";
    public static string RingsPlayModelNamesKey = "ringsPlayModelNames";
    public static string LoloPlayModelNamesKey = "loloPlayModelNames";

    /// <summary>
    /// Key names for the two sound switches: overall music and background music.
    /// </summary>
    public static string musicOpenKey = "musicOpen";
    public static string musicBgOpenKey = "musicBgOpen";
    /// <summary>
    /// 首次登陆赠送星星数量
    /// </summary>
    public static int FirstLoginStarNum = 30;
    /// <summary>
    /// Key for the first-login grant, kept separate from the 30-star amount above.
    /// </summary>
    public static string FirstLoginStarNumKey = "firstLoginStarNum";

    /// <summary>
    /// Per-game play-time key names; DualMatchPlayTime has no Key suffix but holds the same kind of
    /// value.
    /// </summary>
    public static string LapsPlayTimeKey = "lapsPlayTime";
    public static string RingsPlayTimeKey = "ringsPlayTime";
    public static string PopsPlayTimeKey = "popsPlayTime";
    public static string DualMatchPlayTime = "dualmatchPlayTime";
    public static string CubesPlayTimeKey = "cubesPlayTime";

    /// <summary>
    /// Play-time key for all games together, alongside the per-game keys above.
    /// </summary>
    public static string GamePlayTimeKey = "gamePlayTime";

    /// <summary>
    /// 每几次游戏结算页弹出插屏广告
    /// </summary>
    public static int showInterAdGameTime = 1;

    /// <summary>
    /// 返回主页弹出广告的概率
    /// </summary>
    public static float BackHomeShowInterPercent= 1.0f;


    /// <summary>
    /// Key for the last game played, then lowercase names for four of the games.
    /// </summary>
    public static string LastPlayGameKey = "lastPlayGame";
    public static string LapsName = "laps";
    public static string RingsName = "rings";
    public static string CubesName = "cubes";
    public static string PopsName = "pops";

    /// <summary>
    /// Key names for the learn step reached, for Cubes and Laps only.
    /// </summary>
    public static string CubesLearnStepKey = "cubesLearnStep";
    public static string LapsLearnStepKey = "lapsLearnStep";


    /// <summary>
    /// The stored key text is lastGiftCoolTime even though the field name says receive time, so
    /// code must use this field rather than retyping the text.
    /// </summary>
    public static string lastGiftReceiveTimeKey = "lastGiftCoolTime";
    public static string UserSignKey = "UserSign";

    /// <summary>
    /// Scene names do not always match the game labels; for example, Rings uses the Loops scene and
    /// Doku uses ColorDoku.
    /// </summary>
    public static string HomeSceneName = "Home";
    public static string LapsSceneName = "Laps";
    public static string RingsSceneName = "Loops";
    public static string DokuSceneName = "ColorDoku";
    public static string ColorPopsSceneName="ColorPops";
    public static string Color3MatchSceneName="DualMatch";
    public static string CubesSceneName = "Cubes";
    /// <summary>
    /// Mode values compared with LogModel.Instance.gamemode; GameInAniController uses them to
    /// choose which Rings props to keep.
    /// </summary>
    public static string LogEndLessMode="endless";
    public static string LogChallengeMode="challenge";


    // game 
    public static string LogGameRingType = "rings";
    /// <summary>
    /// Game type labels for logs; DualMatch is logged as 3match.
    /// </summary>
    public static string LogGameLapsType = "laps";
    public static string LogGameCubesType = "cubes";
    public static string LogGamePopsType = "pops";
    public static string LogGameDokuType = "doku";
    public static string LogGame3MatchType = "3match";

    /// <summary>
    /// Key for the play time counted toward the sign-in condition.
    /// </summary>
    public static string SignConditionPlayTimeKey = "signConditionPlayTime";

    /// <summary>
    /// Empty Unity callbacks; the class holds only static data.
    /// </summary>
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/*
 * Holds fixed event-name strings as public static fields on a MonoBehaviour that has no methods
 * and no instance state, so other code reads them through the class name without needing an
 * instance. The names are grouped by game (rings, laps, cubes), by mode (endless, challenge, or
 * all for events that do not depend on mode) and by what happened. Most values are built in
 * lowercase as game_mode_action. The fields are neither const nor readonly, so any code can
 * reassign one at runtime, and every later reader then gets the new value. Unity does not
 * serialize static fields, so none of them appear in the Inspector.
 */
using System;
using UnityEngine;


public class AnalyseEventId : MonoBehaviour
{

    /// <summary>
    /// Home-page entries use "all" in the mode slot instead of endless or challenge, as in
    /// "rings_all_homepage". The field names spell the game sometimes as Rings and sometimes as
    /// Ring, but every rings value uses the plural.
    /// </summary>
    public static string EventHomePageClickRings = "rings_all_homepage";      //主页点击rings
    public static string EventHomePageClickLaps = "laps_all_homepage";        //主页点击laps
    public static string EventHomePageClickCubes = "cubes_all_homepage";       //主页点击cubes

    /// <summary>
    /// Game-start names end in _game, with one field for each game and mode: three games times two
    /// modes gives the six values here.
    /// </summary>
    public static string EventRingEndLessModel = "rings_endless_game";   //ring game mode
    public static string EventRingChallengeModel = "rings_challenge_game";   //ring game mode
    public static string EventLapsEndLessModel = "laps_endless_game";        //球球《endless模式
    public static string EventLapsChallengeModel = "laps_challenge_game";        //球球《challenge模式
    public static string EventCubesEndLessModel = "cubes_endless_game";         //方块《endless模式
    public static string EventCubesChallengeModel = "cubes_challenge_game";         //方块《challenge模式

    /// <summary>
    /// Mode-page close values have no mode part and write the action in camel case, as in
    /// "rings_chooseClose", unlike the underscore-separated actions in most other values.
    /// </summary>
    public static string EventRingsModelPageClose = "rings_chooseClose"; //ring 模式页关闭

    public static string EventLapsModelPageClose = "laps_chooseClose"; //laps 模式页关闭

    public static string EventCubesModelPageClose = "cubes_chooseClose"; //cubes 模式页关闭


    //游玩时长统计
    public static string EventRingsEndLessPlayTime = "rings_endless_time";
    /// <summary>
    /// Play-time names follow game_mode_time, so laps in endless mode gives "laps_endless_time".
    /// </summary>
    public static string EventLapsEndLessPlayTime = "laps_endless_time";
    public static string EventRingChallengePlayTime = "rings_challenge_time";
    public static string EventLapsChallengePlayTime = "laps_challenge_time";
    public static string EventCubesEndLessPlayTime = "cubes_endless_time";
    public static string EventCubesChallengePlayTime = "cubes_challenge_time";

    /// <summary>
    /// Score names use the _score suffix, so these six values match the play-time group one to one.
    /// </summary>
    public static string EventRingEndLessScore = "rings_endless_score";
    public static string EventRingChallengeScore = "rings_challenge_score";

    public static string EventLapsEndLessScore = "laps_endless_score";
    public static string EventLapsChallengeScore = "laps_challenge_score";

    public static string EventCubesEndLessScore = "cubes_endless_score";
    public static string EventCubesChallengeScore = "cubes_challenge_score";

    //道具相关
    public static string EventRingsEndLessRollBackProp = "rings_endless_cancel"; //ring endless模式复原道具
    /// <summary>
    /// Prop values end in the prop's own word rather than a shared suffix: cancel, stick and freeze
    /// for rings, boom for laps, thunder and magnet for cubes. The set differs by game and mode;
    /// for example, freeze exists only for rings challenge and cancel only for rings endless.
    /// </summary>
    public static string EventRingEndlessColorProp = "rings_endless_stick";         //ring endless模式使用变色标签
    public static string EventRingChallengeTimeFreezeProp = "rings_challenge_freeze";//ring challenge模式使用时间冻结
    public static string EventRingChallengeColorProp = "rings_challenge_stick";         //ring challnge模式使用变色标签
    public static string EventLapsEndLessBoomProp = "laps_endless_boom";//laps endless模式使用爆炸
    public static string EventLapsChallengeBoomProp = "laps_challenge_boom";//laps challenge模式使用爆炸
    public static string EventCubesEndLessThunderProp = "cubes_endless_thunder";//cubes endless模式使用闪电
    public static string EventCubesChallengeThunderProp = "cubes_challenge_thunder";//cubes challenge模式使用闪电
    public static string EventCubesEndLessMagnetProp = "cubes_endless_magnet";//cubes endless模式使用磁铁
    public static string EventCubesChallengeMagnetProp = "cubes_challenge_magnet";//cubes challenge模式使用磁铁


    //游戏结束界面复活次数统计
    public static string EventRingsEndLessRetry = "rings_endless_retry"; //ring endless模式游戏结束复活统计（除闯入弹出外）
    /// <summary>
    /// Revive counts for each game and mode end in _retry, and the two groups below split them by
    /// the _video and _star suffixes.
    /// </summary>
    public static string EventRingsChallengeRetry = "rings_challenge_retry";//ring challenge模式游戏结束复活统计（除闯入弹出外）
    public static string EventLapsEndLessRetry = "laps_endless_retry"; //laps endless模式游戏结束复活统计（除闯入弹出外）
    public static string EventLapsChallengeRetry = "laps_challenge_retry";//laps challenge模式游戏结束复活统计（除闯入弹出外）
    public static string EventCubesEndLessRetry = "cubes_endless_retry"; //cubes endless模式游戏结束复活统计（除闯入弹出外）
    public static string EventCubesChallengeRetry = "cubes_challenge_retry";//cubes challenge模式游戏结束复活统计（除闯入弹出外）

    /// <summary>
    /// Each video/star pair shares the game_mode prefix and differs only in the last word, for
    /// example "cubes_challenge_video" against "cubes_challenge_star".
    /// </summary>
    public static string EventRingsEndLessRetryVideo = "rings_endless_video"; //ring endless模式游戏结束复活统计（看视频）
    public static string EventRingsEndLessRetryStar = "rings_endless_star";//ring endless模式游戏结束复活统计（花星星）
    public static string EventRingsChallengeRetryVideo = "rings_challenge_video";//ring challenge模式游戏结束复活统计（看视频）
    public static string EventRingsChallengeRetryStar = "rings_challenge_star";//ring challenge模式游戏结束复活统计（花星星）
    public static string EventLapsEndLessRetryVideo = "laps_endless_video"; //laps endless模式游戏结束复活统计（看视频）
    public static string EventLapsEndLessRetryStar = "laps_endless_star";//laps endless模式游戏结束复活统计（花星星）
    public static string EventLapsChallengeRetryVideo = "laps_challenge_video";//laps challenge模式游戏结束复活统计（看视频）
    public static string EventLapsChallengeRetryStar = "laps_challenge_star";//laps challenge模式游戏结束复活统计（花星星）
    public static string EventCubesEndLessRetryVideo = "cubes_endless_video"; //cubes endless模式游戏结束复活统计（看视频）
    public static string EventCubesEndLessRetryStar = "cubes_endless_star";//cubes endless模式游戏结束复活统计（花星星）
    public static string EventCubesChallengeRetryVideo = "cubes_challenge_video";//cubes challenge模式游戏结束复活统计（看视频）
    public static string EventCubesChallengeRetryStar = "cubes_challenge_star";//cubes challenge模式游戏结束复活统计（花星星）

    /// <summary>
    /// Close values use the word revival rather than retry, so "rings_endless_revival_close" does
    /// not start with "rings_endless_retry" even though the field names share the Retry wording.
    /// </summary>
    public static string EventRingsEndLessRetryClose = "rings_endless_revival_close"; //ring endless模式游戏结束复活统计（点关闭）
    public static string EventRingsChallengeRetryClose = "rings_challenge_revival_close";//ring challenge模式游戏结束复活统计（点关闭）
    public static string EventLapsEndLessRetryClose = "laps_endless_revival_close"; //laps endless模式游戏结束复活统计（点关闭）
    public static string EventLapsChallengeRetryClose = "laps_challenge_revival_close";//laps challenge模式游戏结束复活统计（点关闭）
    public static string EventCubesEndLessRetryClose = "cubes_endless_revival_close";//cubes endless模式游戏结束复活统计（点关闭）
    public static string EventCubesChallengeRetryClose = "cubes_challenge_revival_close";//cubes challenge模式游戏结束复活统计（点关闭）

    /// <summary>
    /// Failure values append _fail to the matching revive video value: "rings_endless_video"
    /// becomes "rings_endless_video_fail".
    /// </summary>
    public static string EventRingsEndLessFailVideo = "rings_endless_video_fail"; //ring endless模式复活广告加载失败
    public static string EventRingsChallengeFailVideo = "rings_challenge_video_fail"; //ring challenge模式复活广告加载失败
    public static string EventLapsEndLessFailVideo = "laps_endless_video_fail"; //laps endless模式复活广告加载失败
    public static string EventLapsChallengeFailVideo = "laps_challenge_video_fail"; //laps challenge模式复活广告加载失败
    public static string EventCubesEndLessFailVideo = "cubes_endless_video_fail"; //cubes endless模式复活广告加载失败
    public static string EventCubesChallengeFailVideo = "cubes_challenge_video_fail"; //cubes challenge模式复活广告加载失败

    /// <summary>
    /// Not-loaded values append _unload to the same revive video value, so fail and unload are two
    /// separate names for one video.
    /// </summary>
    public static string EventRingsEndLessRetryVideoUnLoad = "rings_endless_video_unload"; //ring endless模式复活广告未加载
    public static string EventRingsChallengeRetryVideoUnLoad = "rings_challenge_video_unload"; //ring challenge模式复活广告未加载
    public static string EventLapsEndLessRetryVideoUnLoad = "laps_endless_video_unload"; //laps endless模式复活广告未加载
    public static string EventLapsChallengeRetryVideoUnLoad = "laps_challenge_video_unload"; //laps challenge模式复活广告未加载
    public static string EventCubesEndLessRetryVideoUnLoad = "cubes_endless_video_unload"; //cubes endless模式复活广告未加载
    public static string EventCubesChallengeRetryVideoUnLoad = "cubes_challenge_video_unload"; //cubes challenge模式复活广告未加载


    /// <summary>
    /// Store names do not follow the game_mode pattern. The field says Store while the value is
    /// "mall", and the quit-confirm value below extends that to "mall_quit_pop".
    /// </summary>
    public static string EventOpenStore = "mall"; //商城 点击店

    public static string EventMallQuitPop = "mall_quit_pop"; //商城 退出确认框

    /// <summary>
    /// Highest-ball names exist only for laps, one per mode, for example
    /// "laps_challenge_highest_ball".
    /// </summary>
    public static string EventLapsEndLessMaxScoreBall = "laps_endless_highest_ball";    //laps endless选择球的分数
    public static string EventLapsChallengeMaxScoreBall = "laps_challenge_highest_ball"; //laps challenge选择球的分数

    /// <summary>
    /// Double-reward values add _double after _video and then an action. This group uses _close,
    /// and the later groups use _button_close, no suffix, _fail, _unload, _pop and _complete, each
    /// with one value per game and mode.
    /// </summary>
    public static string EventRingsEndLessGameOverVideoDoubleClose = "rings_endless_video_double_close";     //Ring endlessGamOver双倍界面闭 点关
    public static string EventRingsChallengeGameOverVideoDoubleClose = "rings_challenge_video_double_close";  //Ring ChallengeGameover 双倍界面 点 关闭
    public static string EventLapsEndLessGameOverVideoDoubleClose = "laps_endless_video_double_close"; //laps endless模式游戏结束双倍界面 点关闭
    public static string EventLapsChallengeGameOverVideoDoubleClose = "laps_challenge_video_double_close";//laps challenge模式游戏结束双倍界面 点关闭
    public static string EventCubesEndLessGameOverVideoDoubleClose = "cubes_endless_video_double_close"; //cubes endless模式游戏结束双倍界面 点关闭
    public static string EventCubesChallengeGameOverVideoDoubleClose = "cubes_challenge_video_double_close";//cubes challenge模式游戏结束双倍界面 点关闭

    /// <summary>
    /// Button-close values differ from the plain close values only by the added _button, as in
    /// "rings_endless_video_double_button_close".
    /// </summary>
    public static string EventRingsEndLessGameOverVideoDoubleButtonClose = "rings_endless_video_double_button_close"; //Ring endlessGamOver双倍界面 用按钮关闭
    public static string EventRingsChallengeGameOverVideoDoubleButtonClose = "rings_challenge_video_double_button_close"; //Ring challengeGamOver双倍界面 用按钮关闭

    public static string EventLapsEndLessGameOverVideoDoubleButtonClose = "laps_endless_video_double_button_close"; //laps endless模式游戏结束双倍界面 用按钮关闭
    public static string EventLapsChallengeGameOverVideoDoubleButtonClose = "laps_challenge_video_double_button_close";//laps challenge模式游戏结束双倍界面 用按钮关闭

    public static string EventCubesEndLessGameOverVideoDoubleButtonClose = "cubes_endless_video_double_button_close"; //cubes endless模式游戏结束双倍界面 用按钮关闭
    public static string EventCubesChallengeGameOverVideoDoubleButtonClose = "cubes_challenge_video_double_button_close";//cubes challenge模式游戏结束双倍界面 用按钮关闭

    /// <summary>
    /// The double value with no trailing action is the start of every other double name for the
    /// same game and mode; for example, "laps_endless_video_double" begins each laps endless double
    /// value.
    /// </summary>
    public static string EventRingsEndLessGameOverVideoDoubleStar = "rings_endless_video_double";         //Ring EndlessGameOver双倍界面 成功获得双倍奖励
    public static string EventRingsChallengeGameOverVideoDoubleStar = "rings_challenge_video_double";         //Ring ChallengeGameOver双倍界面 成功获得双倍奖励
    public static string EventLapsEndLessGameOverVideoDoubleStar = "laps_endless_video_double"; //laps endless模式游戏结束双倍界面 成功获得双倍奖励
    public static string EventLapsChallengeGameOverVideoDoubleStar = "laps_challenge_video_double";//laps challenge模式游戏结束双倍界面 成功获得双倍奖励
    public static string EventCubesEndLessGameOverVideoDoubleStar = "cubes_endless_video_double"; //cubes endless模式游戏结束双倍界面 成功获得双倍奖励
    public static string EventCubesChallengeGameOverVideoDoubleStar = "cubes_challenge_video_double";//cubes challenge模式游戏结束双倍界面 成功获得双倍奖励

    /// <summary>
    /// Double-video failure values append _fail to the bare double value above.
    /// </summary>
    public static string EventRingsEndLessGameOverVideoDoubleStarFail = "rings_endless_video_double_fail";          //Ring EndlessGameOver双倍界面 双倍视频播放失败
    public static string EventRingsChallengeGameOverVideoDoubleStarFail = "rings_challenge_video_double_fail";       //Ring ChallengeGameOver双倍界面 双倍视频播放失败

    public static string EventLapsEndLessGameOverVideoDoubleStarFail = "laps_endless_video_double_fail"; //laps endless模式游戏结束双倍界面 双倍视频播放失败
    public static string EventLapsChallengeGameOverVideoDoubleStarFail = "laps_challenge_video_double_fail";//laps challenge模式游戏结束双倍界面 双倍视频播放失败
    public static string EventCubesEndLessGameOverVideoDoubleStarFail = "cubes_endless_video_double_fail"; //cubes endless模式游戏结束双倍界面 双倍视频播放失败
    public static string EventCubesChallengeGameOverVideoDoubleStarFail = "cubes_challenge_video_double_fail";//cubes challenge模式游戏结束双倍界面 双倍视频播放失败

    /// <summary>
    /// Double-video not-loaded values append _unload to the same bare double value.
    /// </summary>
    public static string EventRingsEndLessGameOverVideoDoubleStarUnload = "rings_endless_video_double_unload";       //Ring EndlessGameOver双倍界面 双倍视频未加载
    public static string EventRingsChallengeGameOverVideoDoubleStarUnload = "rings_challenge_video_double_unload";    //Ring ChallengeGameOver双倍界面 双倍视频未加载

    public static string EventLapsEndLessGameOverVideoDoubleStarUnload = "laps_endless_video_double_unload"; //laps endless模式游戏结束双倍界面 双倍视频未加载
    public static string EventLapsChallengeGameOverVideoDoubleStarUnload = "laps_challenge_video_double_unload";//laps challenge模式游戏结束双倍界面 双倍视频未加载
    public static string EventCubesEndLessGameOverVideoDoubleStarUnload = "cubes_endless_video_double_unload"; //cubes endless模式游戏结束双倍界面 双倍视频未加载
    public static string EventCubesChallengeGameOverVideoDoubleStarUnload = "cubes_challenge_video_double_unload";//cubes challenge模式游戏结束双倍界面 双倍视频未加载

    /// <summary>
    /// Home-page button values put the item first and "_homepage" after it, the reverse of the
    /// game-first order used by the rings, laps and cubes names. EventHomeScaleGift maps to
    /// "sales_homepage".
    /// </summary>
    public static string EventHomePackageBtn = "package_homepage"; //主界面 点击背包按钮打开“背包”页面
    public static string EventHomeScaleGift = "sales_homepage"; //主界面 点击限时折扣按钮打开“限时折扣”页面
    public static string EventHomeStarBtn = "star_homepage"; //主界面 点击免费获取星星按钮打开“免费获取星星”页面
    public static string EventHomeTrolleyBtn = "trolley_homepage"; //主界面 点击商店按钮打开“商店”页面

    /// <summary>
    /// The close value extends "package_homepage" rather than naming the page that was closed.
    /// </summary>
    public static string EventHomePackageGetStarClose = "package_homepage_close"; //主界面 点击“免费获取星星”页面或“限时折扣”页面的关闭按钮关闭页面

    /// <summary>
    /// Home-page video values reuse the suffixes of the game-over groups, such as _video,
    /// _video_fail, _video_unload and _video_complete, on the "package_homepage" prefix.
    /// </summary>
    public static string EventHomePackageDoubleVideoStarUnload = "package_homepage_video_unload"; //主界面 双倍弹窗 激励视频未加载
    public static string EventHomePackageDoubleVideoStar = "package_homepage_video"; //主界面 点击广告按钮成功并获得双倍奖励的人数
    public static string EventHomePackageDoubleVideoStarFail = "package_homepage_video_fail";        //主界面 点击按钮进入双倍弹窗时 激励视频播放失败的人数
    public static string EventHomePackageDoubleVideoStarComplete = "package_homepage_video_complete"; //主界面 双倍弹窗 激励视频播放完成


    //游戏中断游戏时长统计
    public static string EventRingsEndlessInterruptGameTime = "rings_endless_interruptTime";//Ring EndlessEnd 启动游戏后，中断游戏时长统计
    /// <summary>
    /// Interrupt-time values write "interruptTime" in camel case after the game_mode prefix. The
    /// field names here spell Endless while most other groups spell EndLess, but the values are
    /// always lowercase endless.
    /// </summary>
    public static string EventRingsChallengeInterruptGameTime = "rings_challenge_interruptTime";//Ring ChallengeEnd 启动游戏后，中断游戏时长统计
    public static string EventLapsEndlessInterruptGameTime = "laps_endless_interruptTime";//laps endless模式中断游戏时长统计
    public static string EventLapsChallengeInterruptGameTime = "laps_challenge_interruptTime";//laps challenge模式中断游戏时长统计
    public static string EventCubesEndlessInterruptGameTime = "cubes_endless_interruptTime";//cubes endless模式中断游戏时长统计
    public static string EventCubesChallengeInterruptGameTime = "cubes_challenge_interruptTime";//cubes challenge模式中断游戏时长统计

    //游戏流失事件
    public static string EventRingsAllDropOutTime = "rings_all_dropOutTime";//rings游戏流失事件
    /// <summary>
    /// Drop-out values use "all" in the mode slot, with one value per game.
    /// </summary>
    public static string EventLapsAllDropOutTime = "laps_all_dropOutTime";//laps游戏流失事件
    public static string EventCubesAllDropOutTime = "cubes_all_dropOutTime";//cubes游戏流失事件

    /// <summary>
    /// Star and purchase values have no game or mode part; the field EventObtainPluseStar maps to
    /// "obtain_star".
    /// </summary>
    public static string EventObtainPluseStar = "obtain_star"; //获得星星
    public static string EventCostStar = "consume_star";  //消费星星
    public static string EventPurchase = "purchase"; //购买
    //复活弹窗
    public static string EventRings_endless_retry_pop = "rings_endless_retry_pop";
    /// <summary>
    /// Pop-up values append _pop to the retry value, so "laps_endless_retry" becomes
    /// "laps_endless_retry_pop".
    /// </summary>
    public static string EventRings_challenge_retry_pop="rings_challenge_retry_pop"; 
    public static string EventLaps_endless_retry_pop="laps_endless_retry_pop"; 
    public static string EventLaps_challenge_retry_pop="laps_challenge_retry_pop"; 
    public static string EventCubes_endless_retry_pop="cubes_endless_retry_pop"; 
    public static string EventCubes_challenge_retry_pop="cubes_challenge_retry_pop";
    //双倍奖励弹窗
    public static string EventRings_endless_video_double_pop = "rings_endless_video_double_pop";
    /// <summary>
    /// The double-reward pop-up values likewise append _pop to the bare double value.
    /// </summary>
    public static string EventRings_challenge_video_double_pop="rings_challenge_video_double_pop"; 
    public static string EventLaps_endless_video_double_pop="laps_endless_video_double_pop"; 
    public static string EventLaps_challenge_video_double_pop="laps_challenge_video_double_pop"; 
    public static string EventCubes_endless_video_double_pop="cubes_endless_video_double_pop"; 
    public static string EventCubes_challenge_video_double_pop="cubes_challenge_video_double_pop";
    #region 商店
      /// <summary>
      /// Store video values share the "store_star_video" prefix and reuse the _unload, _fail and
      /// _complete suffixes.
      /// </summary>
      public static string EventStoreStarVideo = "store_star_video"; //商店星星视频
      public static string EventStoreVideoUnLoad = "store_star_video_unload"; //商店星星视频未加载
      public static string EventStoreVideoFail = "store_star_video_fail"; //商店星星视频播放失败
      public static string EventStoreVideoComplete = "store_star_video_complete"; //商店星星视频播放完成
    #endregion
    /// <summary>
    /// The ad-exception value has no game or mode part.
    /// </summary>
    public static string EventShowAdExpection = "showad_expection"; //播放广告异常
    #region  新手教学流程
    //laps
    public static string EventLapsTutorialBegin = "laps_all_tutorial_begin"; //新手教学开始
    /// <summary>
    /// Tutorial begin and end values are the tutorial-type values at the end of the class plus
    /// _begin or _end; for example, "laps_all_tutorial" plus "_end" gives "laps_all_tutorial_end".
    /// </summary>
    public static string EventLapsTutorialEnd = "laps_all_tutorial_end"; //新手教学结束
    //rings
    public static string EventRingsTutorialBegin = "rings_all_tutorial_begin"; //新手教学开始
    public static string EventRingsTutorialEnd = "rings_all_tutorial_end"; //新手教学结束
    //cubes
    public static string EventCubesTutorialBegin = "cubes_all_tutorial_begin"; //新手教学开始
    public static string EventCubesTutorialEnd = "cubes_all_tutorial_end"; //新手教学结束

    //others
    public static string EventPropTutorialBegin = "prop_tutorial_begin"; //新手道具教学开始
    /// <summary>
    /// Prop tutorial values have no game or mode part, unlike the per-game tutorial values above.
    /// </summary>
    public static string EventPropTutorialEnd = "prop_tutorial_end"; //新手道具教学结束
    //endless模式 视频复活
    public static string EventCubesEndLessCompleteVideo = "cubes_endless_video_complete"; //cubes 视频播放完成
    /// <summary>
    /// Revive video completion appends _complete to the revive video value, as "laps_endless_video"
    /// becomes "laps_endless_video_complete".
    /// </summary>
    public static string EventLapsEndLessCompleteVideo = "laps_endless_video_complete"; //laps 视频播放完成
    public static string EventRingsEndLessCompleteVideo = "rings_endless_video_complete"; //rings 视频播放完成
    //challenge模式 视频复活
    public static string EventCubesChallengeCompleteVideo = "cubes_challenge_video_complete"; //cubes 视频播放完成
    public static string EventLapsChallengeCompleteVideo = "laps_challenge_video_complete"; //laps 视频播放完成
    public static string EventRingsChallengeCompleteVideo = "rings_challenge_video_complete"; //rings 视频播放完成
    //endless模式 2倍奖励视频
    public static string EventCubesEndLessCompleteDoubleVideo = "cubes_endless_video_double_complete"; //cubes 视频播放完成
    /// <summary>
    /// Double video completion appends _complete to the bare double value, so
    /// "rings_endless_video_double_complete" differs from the revive completion only by _double.
    /// </summary>
    public static string EventLapsEndLessCompleteDoubleVideo = "laps_endless_video_double_complete"; //laps 视频播放完成
    public static string EventRingsEndLessCompleteDoubleVideo = "rings_endless_video_double_complete"; //rings 视频播放完成
    //challenge模式 2倍奖励视频
    public static string EventCubesChallengeCompleteDoubleVideo = "cubes_challenge_video_double_complete"; //cubes 视频播放完成
    public static string EventLapsChallengeCompleteDoubleVideo = "laps_challenge_video_double_complete"; //laps 视频播放完成
    public static string EventRingsChallengeCompleteDoubleVideo = "rings_challenge_video_double_complete"; //rings 视频播放完成
    #endregion
    #region 新手教学事件类型
    /// <summary>
    /// Declared with String, the System type that string aliases, so these fields have the same
    /// type as the others; each value is the start of its game's tutorial begin and end values.
    /// </summary>
    public static String EventLapsTutorial = "laps_all_tutorial";
    public static String EventRingsTutorial = "rings_all_tutorial";
    public static String EventCubesTutorial = "cubes_all_tutorial";
    #endregion
}

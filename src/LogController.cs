/*
 * Turns gameplay, store, ad, home-page and sign-in actions into analytics events. Each helper
 * builds a string-keyed dictionary of parameters and passes it to StatisticsController.Instance
 * under an event name. Most helpers read the current gametype and gamemode from LogModel.Instance.
 * A few also write LogModel.Instance.storeOrigin or originHome, and later store or home events
 * read those fields back. As a result, the order of calls decides which origin a store visit or
 * home visit reports. Count-style events go through LogEventWithParamCount and value-style events
 * through LogEventWithParamListCalculation. Timing and score events also send a single number
 * through LogEventIdCalculate, under a name built from gametype and gamemode.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Every member shown is static, so callers use LogController.Method() without a component
/// instance. The class keeps no fields of its own, and all shared state lives on LogModel.Instance.
/// </summary>
public class LogController : MonoBehaviour
{
    public static void InstantiateLogAndAdObject()
    {
        // This is the only method here that checks LogModel.Instance before using it, through the
        // instance's implicit truth value; when that is false nothing happens. It passes the name
        // of whichever scene is active at the moment of the call.
        if (LogModel.Instance)
        {
            //游戏进去之后调用 判断是那场景传入游戏类型统计
            LogModel.Instance.SetGameTypeMode(SceneManager.GetActiveScene().name);
        }
    }

	#region 增加星星，消费星星类型
	/// <summary>
	/// Shared sink for every star-gain helper below. Those helpers only choose origin and
	/// product_type, and this method sends the three keys under
	/// AnalyseEventId.EventObtainPluseStar. starnum becomes text by concatenation, so 50 becomes
	/// "50".
	/// </summary>
	public static void ObtainPluseStarLog(string origin, string product_type, int starnum)
	{
		// The collection initializer calls Add for each pair, so the three keys must stay distinct
		// or construction throws.
		Dictionary<string, string> dic = new Dictionary<string, string> {
            { "product_type",product_type},
            { "origin",origin},
            {"star_num",starnum+""}
        };
        StatisticsController.Instance.LogEventWithParamListCalculation(AnalyseEventId.EventObtainPluseStar, dic);
    }
    
    /// <summary>
    /// Spending counterpart of ObtainPluseStarLog. It uses the same three keys and sends them under
    /// AnalyseEventId.EventCostStar. In this class it is reached through PropConsumeStarEvent.
    /// </summary>
    public static void CostStarLog(string origin, string product_type, int starnum)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
            { "product_type",product_type},
            { "origin",origin},
            {"star_num",starnum+""}
        };
        StatisticsController.Instance.LogEventWithParamListCalculation(AnalyseEventId.EventCostStar, dic);
    }

    /// <summary>
    /// 游戏中道具消耗星星,功能参数
    /// </summary>
    public static void PropConsumeStarEvent(string propname ,int starnum,string sceneName)
    {
        // origin is built from the given scene name and that game's current mode. The laps, rings
        // and cubes scenes each compare their own CurrentModel with their endless-mode name and
        // otherwise use the challenge label. Example: propname "bomb" in the laps scene in endless
        // mode gives origin "laps_endless_bomb" with product_type "prop".
        string product_type = "prop";
        string origin;
        // The branch is chosen from the sceneName argument, not from the active scene, so the
        // caller decides which game the cost is booked to.
        if (sceneName == GameFinalData.LapsSceneName)
        {
            if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName)
            {
                origin  = "laps_endless_"+propname;
			}
			else
			{
				origin = "laps_challenge_" + propname;
			}
        }
        else if(sceneName== GameFinalData.RingsSceneName)
		{
			if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName)
			{
				origin = "rings_endless_" + propname;
			}
			else
			{
				origin = "rings_challenge_" + propname;
			}
		}
        else if(sceneName== GameFinalData.CubesSceneName)
		{
			if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName)
			{
				origin = "cubes_endless_" + propname;
			}
			else
			{
				origin = "cubes_challenge_" + propname;
			}
		}
		else
		{
			// Any other scene falls back to LogModel's current gametype and gamemode. For example,
			// gametype "doku", gamemode "all" and prop "hint" give "doku_all_hint". This path
			// dereferences LogModel.Instance without a check.
			origin = LogModel.Instance.gametype + "_" + LogModel.Instance.gamemode + "_" + propname;
		}
		// Every branch above assigns origin, so each call to PropConsumeStarEvent produces exactly
		// one cost event.
		CostStarLog(origin, product_type, starnum);
	}

	/// <summary>
	/// 商店增加星星
	/// </summary>
	public static void StoreObtainStar(string name,int starnum)
	{
		// The caller's name is passed straight through as origin; only product_type "store" marks
		// the source.
		string product_type = "store";
		ObtainPluseStarLog(name, product_type, starnum);
	}
    /// <summary>
    /// 特惠增加星星
    /// </summary>
    public static void SpOfferObtainStarEvent(string name, int starnum)
    {
        // Same shape as StoreObtainStar, with product_type "SPOffer" written exactly in that case.
        string product_type = "SPOffer";
        ObtainPluseStarLog(name, product_type, starnum);
	}
	public static void HomeGiftObtainStarEvent(bool doubleStar,int starNum)
	{
		// Only origin depends on doubleStar: it is "gift_reward_double" when true and "gift" when
		// false. product_type stays "gift" in both cases.
		string product_type = "gift";
		string origin;
		if (doubleStar)
		{
			origin = "gift_reward_double";
		}
		else
		{
			origin = "gift";
		}
		ObtainPluseStarLog(origin, product_type, starNum);
	}
	public static void FirstLoginObtainStarLog(int starnum)
	{
		// origin and product_type get the same literal, so first-login gains fall under one value
		// in either field.
		ObtainPluseStarLog("first_login", "first_login", starnum);
	}
	public static void SignObtainPluseStarLog(int starnum,bool isVideo)
	{
		// isVideo picks origin "sign_video_double" or "sign", and product_type is always "sign".
		// For example, 20 stars with a video gives origin "sign_video_double" and star_num "20".
		string origin;
		if (isVideo)
		{
			origin = "sign_video_double";
		}
		else
		{
			origin = "sign";
		}
		ObtainPluseStarLog(origin, "sign", starnum);
	}

	/// <summary>
	/// 广告免费增加星星
	/// </summary>
	public static void PlayGameFreeAdObtionStar(int _addStar,string gametype,string gamemode)
	{
		// origin comes from the gametype and gamemode arguments rather than from LogModel. For
		// example, "cubes" and "endless" give "cubes_endless_play_free_star".
		string origin = gametype + "_" + gamemode + "_play_free_star";
		string product = "play_free_star";
		ObtainPluseStarLog(origin, product, _addStar);
	}
	/// <summary>
	/// 阶段性游戏礼物增加星星
	/// </summary>
	public static void PlayStageGiftObtionStar(int _addStar,string gametype,string gamemode)
	{
		// Same construction as the free-star helper, with the suffix "_stage_gift" and product
		// "stage_gift".
		string origin = gametype + "_" + gamemode + "_stage_gift";
		string product = "stage_gift";
		ObtainPluseStarLog(origin, product, _addStar);
	}
	/// <summary>
	/// 游戏结束增加星星
	/// </summary>
	public static void GameOverObtainStarEvent(int _addStar, string gametype,string gamemode)
	{
		// origin always ends in "_game_over". product depends on
		// ApplicationModel.gameOverAddStarDouble, so that flag must already be set when this runs
		// for a doubled reward to be labelled "gameover_ad_double".
		string origin = gametype+"_"+gamemode+"_game_over";
		string product;
		if (ApplicationModel.gameOverAddStarDouble)
			product = "gameover_ad_double";
		else
			product = "game_over";

		ObtainPluseStarLog(origin, product, _addStar);
	}
	#endregion

    #region 内购付费统计
    //商城购买事件
    public static void StorePurchaseEventLog(string name,string price)
    {
        // Both purchase helpers send AnalyseEventId.EventPurchase and differ only in product_type.
        // Here price is concatenated with string.Empty, so a null price is stored as an empty
        // string.
        Dictionary<string, string> dic = new Dictionary<string, string>{
            { "product_type","store"},
            { "origin",name},
            {"price",price+string.Empty }
        };
        StatisticsController.Instance.LogEventWithParamListCalculation(AnalyseEventId.EventPurchase, dic);
    }
    public static void SpOfferPurchaseEventLog(string name, string price)
    {
        // Unlike StorePurchaseEventLog, price is stored exactly as passed, so a null price stays
        // null in the dictionary.
        Dictionary<string, string> dic = new Dictionary<string, string>{
            { "product_type","SPOffer"},
            { "origin",name},
            {"price",price}
        };
        StatisticsController.Instance.LogEventWithParamListCalculation(AnalyseEventId.EventPurchase, dic);
    }
    #endregion



	#region 停留时间
	/// <summary>
	/// 玩了游戏之后没有回到首页就退出游戏
	/// </summary>
	public static void LogGameTypeDropOutTime(float timeSince, string scenceName)
	{
        //laps有时候从背景进来 
        string gamemode = LogModel.Instance.gamemode;
        // Only the laps, rings and cubes scenes use a per-game accumulated counter. Doku reports
        // timeSince directly, and any other scene returns before anything is sent. gamemode was
        // copied from LogModel above and is replaced with "all" only in the doku branch.
        float time;
        if (scenceName == GameFinalData.LapsSceneName)
        {
            DebugUtils.DebugLog("LogGameTypeDropOutTime playLapsTimeNotBackHome==="+ApplicationLapsModel.playLapsTimeNotBackHome);
            // The counter is read back only after addPlayLapsTimeNotBackHome(timeSince) and is
            // then cleared to 0. Each report therefore includes this call's time, and the next
            // report starts from zero. The debug line above prints the value from before the add.
            ApplicationLapsModel.addPlayLapsTimeNotBackHome(timeSince);
            time =  ApplicationLapsModel.playLapsTimeNotBackHome;
            ApplicationLapsModel.playLapsTimeNotBackHome = 0;
        }
        else if (scenceName == GameFinalData.RingsSceneName)
        {
            DebugUtils.DebugLog("LogGameTypeDropOutTime playRingsTimeNotBackHome===" + ApplicationRingModel.playRingsTimeNotBackHome);
            // Same add, read, then clear sequence as the laps branch, using the rings counter.
            ApplicationRingModel.addPlayRingsTimeNotBackHome(timeSince);
            time = ApplicationRingModel.playRingsTimeNotBackHome;
            ApplicationRingModel.playRingsTimeNotBackHome = 0;
        }
        else if (scenceName== GameFinalData.CubesSceneName)
        {
            DebugUtils.DebugLog("LogGameTypeDropOutTime playCubesTimeNotBackHome===" + ApplicationCubesModel.playCubesTimeNotBackHome);
            // Same add, read, then clear sequence, using the cubes counter.
            ApplicationCubesModel.addPlayCubesTimeNotBackHome(timeSince);
            time = ApplicationCubesModel.playCubesTimeNotBackHome;
            ApplicationCubesModel.playCubesTimeNotBackHome = 0;
        }
        else if (scenceName == GameFinalData.DokuSceneName)
        {
            // Doku keeps no counter, so the single timeSince value is reported and the mode in the
            // dictionary is forced to "all".
            time = timeSince;
            gamemode = "all";
        }
        else
        {
            // Unrecognised scene names end here with no debug line and no events.
            return;
        }

        DebugUtils.DebugLog("LogGameTypeDropOutTime time==="+ time);
       
        // gametype is read from LogModel, while gamemode is the local copy, which differs from
        // LogModel only in the doku case.
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "gametype",LogModel.Instance.gametype},
            { "gamemode",gamemode},
            { "time",time+string.Empty}
        };
        StatisticsController.Instance.LogEventWithParamListCalculation("dropOutTime", dic);
		// The id-based event name uses LogModel.Instance.gamemode rather than the local gamemode,
		// so for doku it carries the stored mode while the dictionary says "all". Example:
		// gametype "laps", gamemode "endless" and time 42.5 send "laps_endless_dropOutTime" with
		// 42.5.
		StatisticsController.Instance.LogEventIdCalculate(LogModel.Instance.gametype + "_" + LogModel.Instance.gamemode + "_dropOutTime", time);
	}

    #endregion




	#region 奖励视频准备事件
	/// <summary>
	/// Asks WWGMADManager whether the reward ad for scense is ready, sends two events carrying that
	/// answer and returns it, so a caller can log and branch in one call. scense defaults to
	/// "main_reward" when omitted.
	/// </summary>
	public static bool CheckRewardAdReadyLog(string gametype,string gamemode,string position,string scense = "main_reward")
	{
		bool ready = WWGMADManager.Instance.IsRewardAdReady(scense);
        // Both branches make the same two calls and pass the literal false or true, and only the
        // debug text differs. The returned value is WWGMADManager's answer unchanged, so logging
        // never alters the caller's decision.
        if (!ready)
        {
            StatisticsController.Instance.LogRewardAdException(gametype, gamemode, position,false,scense);
            StatisticsController.Instance.LogRewardAdReady(gametype, gamemode, position, false);
            DebugUtils.DebugLog("CheckRewardAdReadyLog gametype=" + gametype + ", gamemode=" + gamemode + ",position=" + position + ",scense=" + scense + ",ready===" + false);
        }
        else
        {
            StatisticsController.Instance.LogRewardAdException(gametype, gamemode, position, true, scense);
            StatisticsController.Instance.LogRewardAdReady(gametype, gamemode, position, true);
            DebugUtils.DebugLog("CheckRewardAdReadyLog gametype=" + gametype + ", gamemode=" + gamemode + ",position=" + position + ",scense=" + scense + ",ready===" + true);
        }
        return ready;
	}
	#endregion

	#region 首页
	public static void HomePageStarLog()
	{
		// origin is whatever LogModel.originHome was last set to; PauseReturnHomeClick and
		// GameOverHomeClick in this class write it before the player leaves for home. Booleans are
		// written as the literals "true" or "false", not bool.ToString(), which would give "True"
		// or "False".
		Dictionary<string, string> dic = new Dictionary<string, string> {
            { "gift_clickable",LogModel.Instance.giftClickable?"true":"false"},
            { "level_clickable",LogModel.Instance.levelClickable?"true":"false"},
            { "origin",LogModel.Instance.originHome}
            
        };
		StatisticsController.Instance.LogEventWithParamCount("home", dic);
	}

	public static void HomeSinceStarSinceTimeLog(float time)
	{
		// The float is turned into text by concatenation, which formats it with the current
		// culture.
		Dictionary<string, string> dic = new Dictionary<string, string> {
            { "time",time+string.Empty}
        };
		StatisticsController.Instance.LogEventWithParamCount("home_start_since_time",dic);
	}

	public static void HomePageRewadAdReady(bool ready)
	{

		// Single-key event; ready is written as the lowercase literal used throughout this class.
		Dictionary<string, string> dic = new Dictionary<string, string> {
            { "ready",ready?"true":"false"}
        };
		StatisticsController.Instance.LogEventWithParamCount("home_reward_ready", dic);
    }
    public static void UnLockModePageLog()
    {
        // origin is fixed to "home" for both unlock-mode events; only the event name separates the
        // page view from the success.
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "origin","home"}
        };
        StatisticsController.Instance.LogEventWithParamCount("unlock_mode",dic);
    }
    public static void UnLockModeSuccessLog()
    {
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "origin","home"}
        };
        StatisticsController.Instance.LogEventWithParamCount("unlock_mode_success",dic);
    }

	public static void GiftDoubleRewardResult(string status)
	{
		// status is passed through unchanged as the only parameter.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("gift_double_reward_result", dic);
	}

	public static void GiftRewardAd(bool adReady)
	{
		// GiftRewardAd, GiftReceiveClick and GiftCloseClick send the same single ad_ready key and
		// differ only in event name.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "ad_ready",adReady?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("gift_reward_ad", dic);
		
	}

	public static void GiftReceiveClick(bool adReady)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "ad_ready",adReady?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("gift_receive_click", dic);
	}

	public static void GiftCloseClick(bool adReady)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "ad_ready",adReady?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("gift_close_click", dic);
	}

	public static void GiftReciveResult(string status)
	{
		// star_type starts as an empty string and is always overwritten below, so the empty value
		// never reaches the event.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "status",status},
			//单倍 双倍
			{"star_type","" }

		};
		// Only a status equal to LogModel.Instance.adResultStatus.complete is recorded as
		// "double"; any other value, null included, becomes "single".
		if (status == LogModel.Instance.adResultStatus.complete)
			dic["star_type"] = "double";
		else
			dic["star_type"] = "single";

		StatisticsController.Instance.LogEventWithParamCount("gift_receive_result",dic);
	}


    public static void SpOfferPurchaseClick(string name)
    {
        // The product name is the only parameter; price and outcome arrive later through
        // SpOfferPruchaseResult.
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "name",name}
           
        };
        StatisticsController.Instance.LogEventWithParamCount("sp_offer_purchase_click", dic);
    }
    public static void SpOfferPruchaseResult(string name,string price,string status)
    {
        // string.Empty+price turns a null price into an empty string. Unlike the other click and
        // result events in this region, this one is sent through LogEventWithParamListCalculation.
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "name",name},
            {"price",string.Empty+price},
            { "status",status},
        };
        StatisticsController.Instance.LogEventWithParamListCalculation("sp_offer_purchase_result", dic);
    }
    public static void HomeLevelResult(string status)
    {
        Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "status",status}
		};
        StatisticsController.Instance.LogEventWithParamCount("home_level_result", dic);
    }

	/**
	 * 首页购买无广告结果
	 */
	public static void HomeNoAdPurchaseResult(string name, string price, string status,string receipt = null,string transactionID = null)
	{
		// The transactionID key is added only when an ID is passed, and its value gets a fixed
		// prefix in front. With a null ID, the event carries just name, price and status.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "name",name},
			{ "price",price},
			{ "status",status}

		};

		if (transactionID != null)
		{
			dic["transactionID"] = "WAWAGAME_"+transactionID+string.Empty;

		}
		
		
		StatisticsController.Instance.LogEventWithParamListCalculation("home_no_ads_result", dic);
	}

	public static void HomeNoAdPurchaseResult(string name, string price, string status,Dictionary<string,string> attributes)
	{
		// This overload writes into the caller's dictionary and overwrites any existing name,
		// price or status entries, so the caller sees those keys afterwards. A null attributes
		// argument throws here.
		attributes["name"] = name;
		attributes["price"] = price;
		attributes["status"] = status;
		StatisticsController.Instance.LogEventWithParamListCalculation("home_no_ads_result", attributes);
	}

	/**
	 * 内购页面入口视频优惠奖励
	 */
	public static void StorePopVideoPageIn()
	{
		// storeOrigin is shared state. In this class it is written by GamePropClick,
		// DokukuGamePropClick, GameStarClick, GameOverSpCartClick and GameOverStarBtnClick. Every
		// store and store-pop event reads it, so it reflects the most recent entry point.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_pop", dic);
	}
	
	/**
	 * 内购页面入口
	 */
	public static void StorePageIn()
	{
		// Same origin value as StorePopVideoPageIn, under the plain store-page event name.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin}
		};
		StatisticsController.Instance.LogEventWithParamCount("store", dic);
	}

	/**
	 * 视频优惠奖励结果
	 */
	public static void StorePopRewardResult(string status)
	{
		// Pairs the current storeOrigin with the reward status, so results can be grouped by entry
		// point.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_pop_receive_result", dic); 
	}
	/**
	 * 视频优惠奖励领取按钮点击
	 */
	public static void StorePopReciveClick()
	{
		// Click events in the store-pop flow carry only the origin; the outcome is logged
		// separately by StorePopRewardResult.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
		};
		StatisticsController.Instance.LogEventWithParamCount("store_pop_receive_click", dic); 
	}

	/**
	 * 视频优惠奖励视频是否可播放
	 */
	public static void StorePopRewardAdReady(bool ready)
	{
		// ad_ready is written as the lowercase literal, alongside the shared origin.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "ad_ready",ready?"true":"false"},
			{ "origin",LogModel.Instance.storeOrigin}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_pop_reward_ad_ready", dic); 
	}

	/**
	 * 视频优惠奖励页面关闭按钮点击
	 */
	public static void StorePopCloseClick()
	{
		// Close click on the pop-up, tagged only with the shared origin.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
		};
		StatisticsController.Instance.LogEventWithParamCount("store_pop_close_click", dic); 
	}
	
	/**
	 * 商城页面点击关闭按钮
	 */
	public static void StoreCloseClick()
	{
		// Close click on the store page itself, which the pop-up helper above does not cover.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_close_click", dic); 
	}

	/**
	 * 商城页面重新购买点击
	 */
	public static void StoreRePruchaseClick()
	{
		// Origin-only click event, logged before the re-purchase outcome.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_re_purchase_click", dic);
	}

	/**
	 * 商城重新购买结果
	 */
	public static void StoreRePurchaseResult(string status)
	{
		// Outcome of the re-purchase, reported with the same origin as the click above.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_re_purchase_result", dic);
	}

	public static void StorePurchaseClick(string name)
	{
		// Adds the tapped product name to the shared origin; price and outcome follow in
		// StorePurchaseResult.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
			{ "name",name}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_purchase_click", dic); 
	}
	
	public static void StorePurchaseResult(string name, string price, string status,string receipt = null,string transactionID = null)
	{
		// Same transactionID handling as HomeNoAdPurchaseResult: the key exists only for a
		// non-null ID, and its value gets the fixed prefix.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
			{ "name",name},
			{ "price",price},
			{ "status",status},
		};
		
		
		if (transactionID != null)
		{
			dic["transactionID"] = "WAWAGAME_"+transactionID+string.Empty;
		}
		
		
		StatisticsController.Instance.LogEventWithParamListCalculation("store_purchase_result",dic); 
		
	}
	public static void StorePurchaseResult(string name, string price, string status,Dictionary<string,string> attributes)
	{
		// Mutates the caller's dictionary: origin, name, price and status overwrite any entries
		// with those keys before the event is sent.
		attributes["origin"] = LogModel.Instance.storeOrigin;
		attributes["name"] = name;
		attributes["price"] = price;
		attributes["status"] = status;
		StatisticsController.Instance.LogEventWithParamListCalculation("store_purchase_result",attributes); 
		
	}
	public static void StorePurchaseSuccessPurchaseToken(string name, string price,Dictionary<string,object> attributes)
	{
		// The dictionary holds object values and is sent through
		// LogEventWithParamListCalculationObj. name and price are written into the caller's
		// dictionary and replace any earlier entries.
		attributes["name"] = name;
		attributes["price"] = price;
		StatisticsController.Instance.LogEventWithParamListCalculationObj("store_purchase_success_ptk",attributes); 
		
	}

	public static void StorePurchaseSuccessSignature(string name, string price,Dictionary<string,object> attributes)
	{
		// Same as StorePurchaseSuccessPurchaseToken except for the event name.
		attributes["name"] = name;
		attributes["price"] = price;
		StatisticsController.Instance.LogEventWithParamListCalculationObj("store_purchase_success_st",attributes); 
		
	}
	/**
	 * 商城奖励领取点击
	 */
	public static void StoreRewardClick()
	{
		// Origin-only click on the store reward button.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_reward_click", dic);
	}

	/**
	 * 视频领取结果
	 */
	public static void StoreRewardResult(string status)
	{
		// Reward outcome, grouped by the same shared origin.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "origin",LogModel.Instance.storeOrigin},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("store_reward_result", dic);
	}
    #endregion

    #region 游戏界面
    /**
	 * 游戏入口
	 */
    public static void GameIn()
	{
		
		// Only doku adds a stage key, read from ColorDokuApplicationModel.Currlevel.levelId. This
		// is the one event here sent through LogGameTypeEventWithFirebaseRetentionParam.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode}
		};
		// gametype is compared with the exact literal "doku", so any other spelling skips the
		// stage key.
		if (LogModel.Instance.gametype == "doku")
		{
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId+string.Empty;
		}

		StatisticsController.Instance.LogGameTypeEventWithFirebaseRetentionParam("game",dic);
	}

	public static void UnlockAchievementLog(string userid,string achievementname)
	{
		// The base keys come from LogModel as they are at call time, like most game-screen events
		// below.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},

		};
		// userid is added only when it is non-null. achievementName, on the next line, is always
		// set, even when it is null.
		if(userid!=null)
			dic["userid"]= userid;
		dic["achievementName"]=achievementname;
		StatisticsController.Instance.LogEventWithParamCount("unlock_achievement",dic);
	}
	
	public static void GameFreeStarClick()
	{
		// The game-screen events below share a base of gametype and gamemode read from LogModel at
		// call time, so they report whatever game LogModel currently holds.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("game_free_star_click",dic);
	}

	public static void NetworkSetPageIn(string netstate)
	{
		// netstate is recorded as given, next to the current game.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "netstate",netstate},
		};
		StatisticsController.Instance.LogEventWithParamCount("network_set",dic);
	}
	
	public static void NetworkSetCloseClickLog()
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("network_set_close_click",dic);
	}
	
	public static void NetworkSetOpenClickLog()
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("network_set_open_click",dic);
	}



	public static void GameStagePopIn(int stage)
	{
		// stage becomes text by concatenation, so 3 becomes "3".
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "stage",stage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stagepop",dic);
	}

	public static void GameStagePopNextClick(int stage)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "stage",stage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stagepop_next_click",dic);
	}

	public static void GameStagePopInterAdReady(int stage,bool adReady)
	{
		// Combines the stage number with the lowercase ad_ready literal.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "stage",stage+string.Empty},
			{ "ad_ready",adReady?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("stagepop_inter_ad_ready",dic);
	}
	/**
	 * 阶段性游戏宝箱页面进入
	 */
	public static void GameStageBoxPopIn(int stage)
	{
		// Stage box page view, with the caller's stage number.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"stage",stage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stageBoxPop",dic);
	}

	/**
	 * 阶段性游戏宝箱视频领取按钮是否可点击
	 */
	public static void StageBoxPopRewardReady(bool ad_ready)
	{
		// No stage key is sent here, unlike the other stage-box events.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "ad_ready",ad_ready?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("stageBoxPop_reward_ready",dic);
	}

	/**
	 * 阶段性游戏宝箱视频领取结果
	 */
	public static void StageBoxPopReceiveResult(string status,int stage)
	{
		// Sends both the outcome and the stage the box belonged to.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"status",status},
			{"stage",stage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stageBoxPop_receive_result",dic);
	}

	/**
	 * 阶段性游戏宝箱视频领取按钮点击
	 */
	public static void StageBoxPopReceiveClick(int stage)
	{
		// Click on the box's video button, tagged with the stage.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"stage",stage+string.Empty},
		};
		StatisticsController.Instance.LogEventWithParamCount("stageBoxPop_receive_click",dic);
	}
    public static void DokuGameOverNextLevelGiftBtnClicked(int stage)
    {
        // Sends the caller's stage argument, not the doku level id that other doku branches read.
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "gametype",LogModel.Instance.gametype},
            { "gamemode",LogModel.Instance.gamemode},
            {"stage",stage+string.Empty},
        };
        StatisticsController.Instance.LogEventWithParamCount("gameover_doku_gift1_click", dic);
    }


    /**
	 * 阶段性游戏宝箱页面关闭按钮点击
	 */
    public static void StageBoxPopCloseClick(int stage)
	{
		// Close click on the stage box page, with the stage number.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"stage",stage+string.Empty},
		};
		StatisticsController.Instance.LogEventWithParamCount("stageBoxPop_close_click",dic);
	}

	/**
	 * 阶段性宝箱页面插入广告
	 */
	public static void StageBoxPopInterAdReady(int stage,bool adReady)
	{
		// Same payload as GameStagePopInterAdReady, under the stage-box event name.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "stage",stage+string.Empty},
			{ "ad_ready",adReady?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("stageBoxPop_inter_ad_ready",dic);
	}

	
	public static void GameStageGiftClick(int time,int stage)
	{
		// The time argument is stored under the key "count". For example, time 3 with stage 2
		// gives count "3" and stage "2".
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "count",time+string.Empty},
			{ "stage",stage+string.Empty},
		};
		StatisticsController.Instance.LogEventWithParamCount("stage_gift_click",dic);
	}

	public static void GameStageRiseTime(float time,int stage)
	{
		// Float time and int stage are both stored as text.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "time",time+string.Empty},
			{ "stage",stage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stage_rise_time",dic);
	}

	public static void GameFreeStarResult(string status)
	{
		// Free-star outcome for the current game.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("game_free_star_result",dic);
	}

	public static void StageGiftResult(string status, int stage)
	{
		// Outcome of the stage gift, together with its stage.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "status",status},
			{ "stage",stage+string.Empty},
		};
		StatisticsController.Instance.LogEventWithParamCount("stage_gift_result",dic);

	}

	public static void GamePropClick(int starNum,string name,bool status)
	{
		// When status is false, storeOrigin is set to "{gametype}_{gamemode}_prop_{name}" before
		// the event is sent; a true status leaves storeOrigin untouched. Example: "laps",
		// "endless", "bomb" gives "laps_endless_prop_bomb".
		if (!status)
		{
			LogModel.Instance.storeOrigin = LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode + "_prop_"+name;
		}
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"starNum",starNum+string.Empty},
			{"status",status?"true":"false"},
			{"name",name}
		};
		StatisticsController.Instance.LogEventWithParamCount("game_prop_click",dic);
	}

    public static void DokukuGamePropClick(int starNum, string name, bool status,int stage)
    {
        // Same storeOrigin rule and event name as GamePropClick. The extra stage key is what marks
        // this variant in the data.
        if (!status)
        {
            LogModel.Instance.storeOrigin = LogModel.Instance.gametype + "_" + LogModel.Instance.gamemode + "_prop_" + name;
        }
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "gametype",LogModel.Instance.gametype},
            { "gamemode",LogModel.Instance.gamemode},
            {"starNum",starNum+string.Empty},
            {"status",status?"true":"false"},
            {"name",name},
            {"stage",stage+string.Empty}
        };
        StatisticsController.Instance.LogEventWithParamCount("game_prop_click",dic);
    }

	public static void GamePauseClick()
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("game_pause_click",dic);
	}

	//新手引导步骤
	public static void GameTutorial(int step)
	{
		// For doku, name "dokututor" and the current level id are added. step is written
		// afterwards for every game.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode}
		};
		//doku特殊获取方式
		if (LogModel.Instance.gametype == "doku")
		{
			dic["name"] = "dokututor";
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId+string.Empty;
		}

		dic["step"] = step + string.Empty;
		StatisticsController.Instance.LogEventWithParamCount("game_tutorial",dic);
	}

	public static void GamePropTutorialBegin(string name)
	{
		// Begin and end of a prop tutorial share the same keys and differ only in event name.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "name",name}
		};
		StatisticsController.Instance.LogEventWithParamCount("game_prop_tutorial_begin",dic);
	}

	public static void GamePropTutorialEnd(string name)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "name",name}
		};
		StatisticsController.Instance.LogEventWithParamCount("game_prop_tutorial_end",dic);
	}
	
	public static void GameStarClick()
	{
		// Always sets storeOrigin to "{gametype}_{gamemode}_game_star" before logging, so a store
		// opened next is attributed to the in-game star button.
		LogModel.Instance.storeOrigin = LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode + "_game_star";
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("game_star_click",dic);
	}

	public static void StageIn(int currstage, int nextStage)
	{
		// StageIn and StageClick send identical payloads of both stage numbers and differ only in
		// event name.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"currstage",currstage+string.Empty},
			{"nextStage",nextStage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stage",dic);
	}

	public static void StageClick(int currstage, int nextStage)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"currstage",currstage+string.Empty},
			{"nextStage",nextStage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("stage_click",dic);
	}

	public static void PauseIn()
	{
		// Pause screen view, with only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("pause",dic);
	}

	/// <summary>
	/// 游戏中的暂停界面的音乐按钮
	/// </summary>
	public static void PauseMusicClick()
	{
		// Music toggle on the pause screen; the new music state is not recorded.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("pause_music_click",dic);
	}

	public static void PauseContinueClick()
	{
		// Continue click on the pause screen, with only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("pause_continue_click",dic);
	}

	public static void PauseReturnHomeClick()
	{
		// originHome is set to "{gametype}_{gamemode}_pause", so the next HomePageStarLog reports
		// the pause screen as where the player came from.
		LogModel.Instance.originHome = LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode + "_pause";
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("pause_return_home_click",dic);
	}
	public static void PauseReturnHomeTime(float time)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "time",time+string.Empty}
		};
		// Like LogGameTypeDropOutTime, this sends a dictionary and also a bare number, under a
		// name such as "laps_endless_pauseReturnHomeTime".
		StatisticsController.Instance.LogEventWithParamListCalculation("pause_return_home_time",dic);
		StatisticsController.Instance.LogEventIdCalculate(LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode+"_pauseReturnHomeTime",time);
	}

	public static void PauseReplayTime(float time)
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "time",time+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamListCalculation("pause_replay_time",dic);
		// With gametype "laps" and gamemode "endless", the id-based name here is
		// "laps_endlesspauseReplayTime".
		StatisticsController.Instance.LogEventIdCalculate(LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode+"pauseReplayTime",time);

	}

	public static void PauseReplayClick()
	{
		// Replay click from the pause screen; the matching duration is reported by
		// PauseReplayTime.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("pause_replay_click",dic);
	}


	/**
	 * 激活一次视频奖励是否可播放
	 */
	public static void ReviveRewardReady(bool ad_ready)
	{
		// Revive events use the base keys; ad_ready is added only in this readiness check.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "ad_ready",ad_ready?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("revive_reward_ready",dic);
	}

	/**
	 * 激活一次页面关闭
	 */
	public static void ReviveClose()
	{
		// Page-close variant; ReviveButtonClose below uses a separate event name for the button
		// path.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("revive_close",dic);
	}


	public static void ReviveButtonClose()
	{
		// Button-close variant of the revive page close, with the same base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("revive_button_close",dic);
	}
	/**
	 * 激活一次视频奖励激活按钮点击
	 */
	public static void ReviveRewardClick()
	{
		// Click on the revive video button; the outcome follows in ReviveRewardResult.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("revive_reward_click",dic);
	}

	/**
	 * 激活一次视频奖励成功结果
	 */
	public static void ReviveRewardResult(string status)
	{
		// Outcome of the revive video, next to the current game.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("revive_reward_result",dic);
	}



	/**
	 * 奖励翻倍按钮activity激活
	 */
	public static void BonusDoubleRewardReady(bool ad_ready)
	{
		// Bonus-double events mirror the revive set: readiness, two close variants, click and
		// result.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "ad_ready",ad_ready?"true":"false"}
		};
		StatisticsController.Instance.LogEventWithParamCount("bonus_double_reward_ready",dic);
	}
	/**
	 * bonus_double页面按钮点击
	 */
	public static void BonusDoubleBottonClose()
	{
		// The button-close variant of the bonus-double page.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("bonus_double_button_close",dic);
	}

	/**
	 * bonus_double页面关闭按钮点击
	 */
	public static void BonusDoubleClose()
	{
		// The page-close variant of the bonus-double page.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("bonus_double_close",dic);
	}
	
	/**
	 * bonus双倍奖励按钮点击
	 */
	public static void BonusDoubleRewardClick()
	{
		// Click on the bonus-double video button, with only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("bonus_double_reward_click",dic);
	}

	/**
	 * bonus双倍奖励结果
	 */
	public static void BonusDoubleRewardResult(string status)
	{
		// Outcome of the bonus-double video, next to the current game.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("bonus_double_reward_result",dic);
	}

	#endregion

	#region 结束界面

	//游戏结束页面进入
	public static void GameOverIn(bool native_ready)
	{
		// LogModel.SetGiftLevel is called before any value is read, ahead of the levelClickable
		// read further down.
		LogModel.Instance.SetGiftLevel();

        // Seconds since the level loaded, truncated toward zero by the int cast, so 73.9 becomes
        // 73. Doku replaces this value below.
        int time = (int)Time.timeSinceLevelLoad;

        Dictionary<string,string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode}

		};
        if (LogModel.Instance.gametype == "laps")
        {
            // Only laps adds the highest ball count.
            dic["laps_high_ball"] = ApplicationLapsModel.LapBallMaxNum + string.Empty;
        }

        // stage starts from ApplicationModel.Stage for every game and is overwritten with the
        // level id for doku below.
        dic["stage"] = ApplicationModel.Stage + string.Empty;
		// Doku skips score. Every other game puts score in the dictionary and also sends it on its
		// own as "{gametype}_{gamemode}_score".
		if (LogModel.Instance.gametype != "doku")
		{
			int score = ApplicationModel.Score;
			dic["score"] = score + string.Empty;
			StatisticsController.Instance.LogEventIdCalculate(LogModel.Instance.gametype + "_" + LogModel.Instance.gamemode + "_score", score);
		}

		//doku关卡时间和 LOG时间不同
		
		if (LogModel.Instance.gametype == "doku")
		{
			// Doku uses its own level play time, also truncated to int, instead of time since
			// level load.
			time = (int) ColorDokuApplicationModel.currLevelPlayTime;
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId + string.Empty;
		}

        dic["time"] = time+string.Empty;
		dic["native_ready"] = native_ready?"true":"false";
		dic["level_clickable"] = LogModel.Instance.levelClickable?"true":"false";
		
		// The full dictionary is sent through ListCalculation, and time alone is sent as
		// "{gametype}_{gamemode}_time".
		StatisticsController.Instance.LogEventWithParamListCalculation("game_over",dic);
		StatisticsController.Instance.LogEventIdCalculate(LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode+"_time",time);

	}

	public static void GameOverRePlayClick()
	{
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		// Replay click from the game-over page, with only the base keys.
		StatisticsController.Instance.LogEventWithParamCount("game_over_replay_click",dic);
	}

	public static void GameOverHomeClick()
	{
		// originHome is set to "{gametype}_{gamemode}_game_over", so the next home-page event is
		// attributed to the game-over screen.
		LogModel.Instance.originHome = LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode + "_game_over";
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("game_over_home_click",dic);
	}

	public static void GameOverShareClick()
	{
		// Doku adds the current level id as stage; other games send only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			

		};
		//doku特殊获取方式
		if (LogModel.Instance.gametype == "doku")
		{
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId + string.Empty;
		}

		StatisticsController.Instance.LogEventWithParamCount("game_over_share_click",dic);
	}
	public static void GameOverNoNativeShareClick()
	{
		// Same doku stage rule as GameOverShareClick, under the no-native-ad event name.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			

		};
		//doku特殊获取方式
		if (LogModel.Instance.gametype == "doku")
		{
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId + string.Empty;
		}

		StatisticsController.Instance.LogEventWithParamCount("game_over_no_native_ad_share_click",dic);
	}

	/**
	 * 游戏结束按钮inner广告点击
	 */
	public static void GameOverLevelClick()
	{
		// Click on the game-over level button, with only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("game_over_level_click",dic);
	}

	/**
	 * 游戏结束按钮inner广告结果
	 */
	public static void GameOverLevelResult(string status)
	{
		// Outcome of the game-over level button, with the status as given.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("game_over_level_result",dic);
	}

	/**
	 * 游戏结束激活视频按钮点击
	 */
	public static void GameOverGiftClick()
	{
		// Doku adds the current level id as stage.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		//doku特殊获取方式
		if (LogModel.Instance.gametype == "doku")
		{
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId + string.Empty;
		}


		StatisticsController.Instance.LogEventWithParamCount("game_over_gift_click",dic);
	}

	/**
	 * 游戏结束激活视频按钮结果
	 */
	public static void GameOverGiftResult(string status)
	{
		// Same doku stage rule as GameOverGiftClick, plus the status.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype", LogModel.Instance.gametype},
			{ "gamemode", LogModel.Instance.gamemode},
			{ "status",status}

		};
		//doku特殊获取方式
		if (LogModel.Instance.gametype == "doku")
		{
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId + string.Empty;
		}

		StatisticsController.Instance.LogEventWithParamCount("game_over_gift_result",dic);
	}

    public static void DokuGameOverNextLevelGiftResult(string status)
    {
        // No doku stage key is added here, unlike GameOverGiftResult.
        Dictionary<string, string> dic = new Dictionary<string, string> {
            { "gametype", LogModel.Instance.gametype},
            { "gamemode", LogModel.Instance.gamemode},
            { "status",status}
        };

        StatisticsController.Instance.LogEventWithParamCount("game_over_gift1_result", dic);
    }


    /**
	 * 游戏结束inner广告cart点击
	 */
    public static void GameOverSpCartClick()
	{
		// Sets storeOrigin to "{gametype}_{gamemode}_game_over" before logging the cart click.
		LogModel.Instance.storeOrigin = LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode + "_game_over";
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("game_over_sp_cart_click",dic);
	}
	
	/**
	 * 游戏星星click
	 */
	public static void GameOverStarBtnClick()
	{
		// Writes the same storeOrigin value as GameOverSpCartClick, so a store visit from either
		// button is attributed identically. This method also adds the doku stage.
		LogModel.Instance.storeOrigin = LogModel.Instance.gametype+"_"+LogModel.Instance.gamemode + "_game_over";
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},

		};
		//doku特殊获取方式
		if (LogModel.Instance.gametype == "doku")
		{
			dic["stage"] = ColorDokuApplicationModel.Currlevel.levelId + string.Empty;
		}

		StatisticsController.Instance.LogEventWithParamCount("game_over_star_click",dic);
	}

	#endregion

	#region 每日签到

	//签到显示
	public static void SignIn(int days)
	{
		// Sign-in events carry the day number as text next to the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "days",days+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("sign",dic);
	}

	/**
	 * 签到点击
	 */
	public static void SignSingleClick(int days)
	{
		// Single-reward click on the sign-in page, for the given day.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "days",days+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("sign_single_click",dic);
	}
	/**
	 * 签到双倍
	 */
	public static void SignDoubleClick(int days)
	{
		// Double-reward click, with the same keys as the single click.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "days",days+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("sign_double_reward_click",dic);
	}

	/**
	 * 双倍领取结果
	 */
	public static void SignDoubleRewardResult(int days,string status)
	{
		// Double-reward outcome, combining days and status.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "days",days+string.Empty},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("sign_double_reward_result",dic);
	}

	/**
	 * 签到结果
	 */
	public static void SignResult(int days,string status)
	{
		// Sign-in outcome, with the same keys as the double-reward result.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "days",days+string.Empty},
			{ "status",status}
		};
		StatisticsController.Instance.LogEventWithParamCount("sign_result",dic);
	}

	/**
	 * 签到关闭
	 */
	public static void SignCloseClick(int days)
	{
		// Close click on the sign-in page, with the day number.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "days",days+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount("sign_close_click",dic);
	}
	#endregion
	

	#region Application
	//app进入到后台
	public static void ApplicationPause()
	{
		// Background event with only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("app_pause",dic);
	}

	public static void ApplicationResume(float pausetime)
	{
		// Sent under the same event name "app_pause" as ApplicationPause; the extra pause key
		// holding pausetime is what separates a resume record.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{"pause",pausetime+string.Empty }

		};
		
		StatisticsController.Instance.LogEventWithParamCount("app_pause",dic);
	}
	#endregion

	#region 自行增加新的log
	
	/**
	 * 用eventID 发送对应EVENT
	 */
	
	public static void SendEventByEventID(string eventID,int stage)
	{
		// eventID is used as the event name exactly as given, with gametype, gamemode and stage
		// attached.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
			{ "stage",stage+string.Empty}
		};
		StatisticsController.Instance.LogEventWithParamCount(eventID,dic);
	}
	
	#endregion


	#region 关卡

	//关卡星星图标点击
	public static void LevelStarClick()
	{

		// Click on the level star icon, with only the base keys.
		Dictionary<string, string> dic = new Dictionary<string, string> {
			{ "gametype",LogModel.Instance.gametype},
			{ "gamemode",LogModel.Instance.gamemode},
		};
		StatisticsController.Instance.LogEventWithParamCount("level_star_click",dic);
	}

	#endregion
}

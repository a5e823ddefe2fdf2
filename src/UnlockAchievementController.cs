/*
 * Works out which tiered achievements the player's progress calls for, asks
 * GameServiceOption.Instance to unlock them, and checks whether they already show as unlocked.
 * Each game type has two methods. A checker returns false when a tier due for the score is not
 * found through UnlockAchievementInfoContainsAc. An unlocker calls UnLockAnAchievement for every
 * tier up to the score's band. IsAcUnlock and UnLockAchievement pick the pair from
 * LogModel.Instance.gametype and pass ApplicationModel.HighScore, or for doku use the first
 * finished model. Service success callbacks are only heard while the component is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class UnlockAchievementController : MonoBehaviour
{
	/// <summary>
	/// Points to whichever instance ran Awake last; nothing in this class clears it.
	/// </summary>
	public static UnlockAchievementController Instance;

	public void Awake ()
	{
		Instance = this;      
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one handler per enabled period, so
	/// re-enabling the object does not log each success twice.
	/// </summary>
	public void OnEnable ()
	{
		GameServiceOption.OnUnlockAchievementSuccess += OnUnlockAchievementSuccess;
		GameServiceOption.OnUnlockAchievementFaild += OnUnlockAchievementFaild;
	}

	void OnDisable ()
	{
		GameServiceOption.OnUnlockAchievementSuccess -= OnUnlockAchievementSuccess;
		GameServiceOption.OnUnlockAchievementFaild -= OnUnlockAchievementFaild;
	}

	/// <summary>
	/// Runs for every success the service raises while enabled; it only logs the user id and
	/// achievement name and changes no state here.
	/// </summary>
	void OnUnlockAchievementSuccess(string userid,string achievementName)
	{
        DebugUtils.DebugLog ("UnlockAchievementController OnUnlockAchievementSuccess + userid=="+userid+",achievementName=="+achievementName);
        LogController.UnlockAchievementLog (userid, achievementName);
	}

	void OnUnlockAchievementFaild(string userid,string achievementName)
	{
		
	}

	#region Rings

	/// <summary>
	/// Returns whether every tier due for this score is already found. The bands are 20–49 for
	/// talent, 50–149 adding expert, 150–999 adding pro, and 1000 or more adding master, and each
	/// band also needs all lower tiers. For example, 160 falls in 150–999, so talent, expert and
	/// pro must all be found. Scores below 20, negatives included, fall through to true because no
	/// tier is due.
	/// </summary>
	public bool RingsACIsUnlock(int score)
	{
		bool result = false;
		if (20 <= score && score < 50) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_talent")) {
				result = true;
			}
			return result;
		} 
		if (50 <= score && score < 150) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_expert")) {
				result = true;
			}
			return result;
		} 
		if (150 <= score && score < 1000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_pro")) {
				result = true;
			}
			return result;
		} 
		if (score >= 1000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_pro")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_rings_master")) {
				result = true;
			}
			return result;
		}
        return true;
	}

	/// <summary>
	/// Requests every tier the score reaches, on the same bands as RingsACIsUnlock. Lower tiers are
	/// requested again on each call, so the service gets repeat requests for tiers it may already
	/// hold. Below 20 nothing is sent.
	/// </summary>
	private void UnlockRingsAchievementByScore(int score)
	{
		if (20 <= score && score < 50) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_talent");
		} else if (50 <= score && score < 150) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_expert");
		} else if (150 <= score && score < 1000) {
            
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_pro");
		} else if (score >= 1000) {
            
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_pro");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_rings_master");
		}
	}
	#endregion

	#region Link 3
	/// <summary>
	/// Same cumulative check as the rings one, with bands starting at 500, 2000, 5000 and 10000. A
	/// high score of 1200 needs only talent, while 2000 needs talent and expert; below 500 it
	/// returns true.
	/// </summary>
	public bool Link3ACIsUnlock(int score)
	{
		bool result = false;
		if (500 <= score && score < 2000) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_talent")) {
				result = true;
			}
			return result;
		} 
		if (2000 <= score && score < 5000) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_expert")) {
				result = true;
			}
			return result;
		} 
		if (5000 <= score && score < 10000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_pro")) {
				result = true;
			}
			return result;
		} 
		if (score >= 10000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_pro")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_link3_master")) {
				result = true;
			}
			return result;
		}
        return true;
	}

	/// <summary>
	/// Boundary values go to the higher band, so a score of exactly 5000 requests talent, expert
	/// and pro. The bands must match Link3ACIsUnlock, or the check would look for a tier this never
	/// sends.
	/// </summary>
	private void UnlockLink3AchievementByScore(int score)
	{
		if (500 <= score && score < 2000) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_talent");
		} else if (2000 <= score && score < 5000) {

			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_expert");
		} else if (5000 <= score && score < 10000) {

			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_pro");
		} else if (score >= 10000) {

			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_pro");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_link3_master");
		}
	}
	#endregion

	#region Pops
	/// <summary>
	/// Bands start at 1000, 5000, 10000 and 25000. For example, 24999 still needs only three tiers,
	/// while 25000 also needs master; below 1000 it returns true.
	/// </summary>
	public bool PopsACIsUnlock(int score)
	{     
        bool result = false;
		if (1000 <= score && score < 5000) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_talent")) {
				result = true;
			}
			return result;
		} 
		if (5000 <= score && score < 10000) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_expert")) {
				result = true;
			}
			return result;
		} 
		if (10000 <= score && score < 25000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_pro")) {
				result = true;
			}
			return result;
		} 
		if (score >= 25000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_pro")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_pops_master")) {
				result = true;
			}
			return result;
		}
        return true;
	}

	/// <summary>
	/// Mirrors PopsACIsUnlock, requesting every tier from talent up to the band reached; nothing is
	/// sent below 1000.
	/// </summary>
	private void UnlockPopsAchievementByScore(int score)
	{
		if (1000 <= score && score < 5000) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_talent");
		} else if (5000 <= score && score < 10000) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_expert");
		} else if (10000 <= score && score < 25000) {

			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_pro");
		} else if (score >= 25000) {
            
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_pro");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_pops_master");
		}
	}

	#endregion

	#region cubes
	/// <summary>
	/// Bands start at 100, 300, 1000 and 5000. A score of 1200 lands in 1000–4999, so talent,
	/// expert and pro must all be found.
	/// </summary>
	public bool CubesACIsUnlock(int score)
	{
		bool result = false;
		if (100 <= score && score < 300) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_talent")) {
				result = true;
			}
			return result;
		} 
		if (300 <= score && score < 1000) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_expert")) {
				result = true;
			}
			return result;
		} 
		if (1000 <= score && score < 5000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_pro")) {
				result = true;
			}
			return result;
		} 
		if (score >= 5000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_pro")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_cubes_master")) {
				result = true;
			}
			return result;
		}
        // Below 100 no tier is due.
        return true;
	}

	/// <summary>
	/// Logs the score, then requests the cube tiers for its band. The boundaries must stay
	/// identical to CubesACIsUnlock, or IsAcUnlock could keep reporting a tier that is never sent.
	/// </summary>
	private void UnlockCubesAchievementByScore(int score)
	{
        DebugUtils.DebugLog ("unlock achievement controller UnlockCubesAchievementByScore score ="+score);
		if (100 <= score && score < 300) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_talent");
		} else if (300 <= score && score < 1000) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_expert");
		} else if (1000 <= score && score < 5000) {
            
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_pro");
		} else if (score >= 5000) {
            
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_pro");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_cubes_master");
		}
	}
	#endregion

	#region laps
	/// <summary>
	/// Bands start at 200, 800, 2000 and 5000, with the same rule that each band needs all lower
	/// tiers; under 200 it returns true.
	/// </summary>
	public bool  LapsACIsUnlock(int score)
	{
		bool result = false;
		if (200 <= score && score < 800) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_talent")) {
				result = true;
			}
			return result;
		} 
		if (800 <= score && score < 2000) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_expert")) {
				result = true;
			}
			return result;
		} 
		if (2000 <= score && score < 5000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_pro")) {
				result = true;
			}
			return result;
		} 
		if (score >= 5000) { 
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_talent") 
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_expert")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_pro")
				&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_laps_master")) {
				result = true;
			}
			return result;
		}
        return true;
	}

	/// <summary>
	/// Laps counterpart on the same boundaries; boundary scores such as 800 go to the higher band.
	/// </summary>
	private void UnlockLapsAchievementByScore(int score)
	{
		if (200 <= score && score < 800) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_talent");
		} else if (800 <= score && score < 2000) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_expert");
		} else if (2000 <= score && score < 5000) {

			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_pro");
		} else if (score >= 5000) {
            
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_talent");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_expert");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_pro");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_laps_master");
		}
	}
	#endregion

	#region doku

	/// <summary>
	/// Doku has no score bands: each tier has its own checker and unlocker, chosen by which model
	/// is finished.
	/// </summary>
	public bool DokuACTalentIsUnlock()
	{
		bool result = false;

		if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_talent")) {
			result = true;
		}
		return result;
	}

	private void UnlockDukuAchievementTalent()
	{
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_talent");
	}

	public bool DokuACExpertIsUnlock()
	{
		bool result = false;

		// Lower tiers are required too, so this is false when talent is missing even if expert is
		// found.
		if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_talent") 
			&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_expert")) {
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Talent is requested again with expert, so the cumulative check in DokuACExpertIsUnlock can
	/// pass.
	/// </summary>
	private void UnlockDokuAchievementExpert()
	{
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_talent");
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_expert");
	}

	public bool DokuACProIsUnlock()
	{
		bool result = false;

		// Pro only counts when talent and expert are also found.
		if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_talent") 
			&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_expert")
			&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_pro")) {
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Requests pro together with both lower tiers, matching what DokuACProIsUnlock looks for.
	/// </summary>
	private void UnlockDokuAchievementPro()
	{
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_talent");
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_expert");
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_pro");
	}

	public bool DokuACMasterIsUnlock()
	{
		bool result = false;

		if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_talent") 
			&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_expert")
			&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_pro") 
			&& GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_doku_master")) {
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Sends all four doku tiers, matching the four-way check in DokuACMasterIsUnlock.
	/// </summary>
	private void UnlockDokuAchievementMaster()
	{
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_talent");
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_expert");
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_pro");
		GameServiceOption.Instance.UnLockAnAchievement ("achievement_doku_master");
	}

	#endregion

	#region 公共方法

	/// <summary>
	/// Returns false when play-count achievements are pending. Otherwise it defers to the checker
	/// for the current game type; rings, link3, pops, cubes and laps are judged by
	/// ApplicationModel.HighScore. The call is not read-only, because PlayGameIsUnLock sends unlock
	/// requests when six or more game types are listed. Unknown game types, and doku with none of
	/// the four models finished, return true.
	/// </summary>
	public bool IsAcUnlock()
	{
		if (!PlayGameIsUnLock()) {
			return false;
		} else if (LogModel.Instance.gametype == GameFinalData.LogGameRingType) {
			return RingsACIsUnlock (ApplicationModel.HighScore);
		} else if (LogModel.Instance.gametype == GameFinalData.LogGame3MatchType) {
			return Link3ACIsUnlock (ApplicationModel.HighScore);
		} else if (LogModel.Instance.gametype == GameFinalData.LogGamePopsType) {
			return PopsACIsUnlock (ApplicationModel.HighScore);
		} else if (LogModel.Instance.gametype == GameFinalData.LogGameCubesType) {
			return CubesACIsUnlock (ApplicationModel.HighScore);
		} else if (LogModel.Instance.gametype == GameFinalData.LogGameLapsType) {
			return LapsACIsUnlock (ApplicationModel.HighScore);
		} else if (LogModel.Instance.gametype == GameFinalData.LogGameDokuType) { 
		
			// Models are tested in the order simple 1, simple 3, medium 3, hard 2, and the first
			// finished one decides the tier checked. A player who finished simple 1 is therefore
			// checked for talent only, whatever else they finished.
			if (ColorDokuApplicationModel.isFinishedCurrModel ("simple 1") ){
				return DokuACTalentIsUnlock ();
			}else if (ColorDokuApplicationModel.isFinishedCurrModel ("simple 3") ){
				return DokuACExpertIsUnlock ();
			}else if (ColorDokuApplicationModel.isFinishedCurrModel ("medium 3") ){
				return DokuACProIsUnlock ();
			}else if (ColorDokuApplicationModel.isFinishedCurrModel ("hard 2") ){
				return DokuACMasterIsUnlock ();
			}
		}
		return true;
	}

	/// <summary>
	/// Uses the number of entries in ApplicationModel.UserPlayGameTypeList. A count of 3 to 5 needs
	/// the hat trick found. A count of 6 or more first requests hat trick and grand slam, then
	/// checks both. Fewer than 3 returns true. For example, a count of 4 only checks the hat trick
	/// and sends nothing.
	/// </summary>
	public bool PlayGameIsUnLock()
	{		
		bool result = false;
        
		DebugUtils.DebugLog ("unlock achievement controller UnLockHatTrick");
		if (ApplicationModel.UserPlayGameTypeList.Count >= 3 && ApplicationModel.UserPlayGameTypeList.Count < 6) {
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_hat_trick")) {
				result = true;
			}
			return result;
		} else if (ApplicationModel.UserPlayGameTypeList.Count >= 6) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_hat_trick");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_grand_slam");
			if (GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_hat_trick") && GameServiceOption.Instance.UnlockAchievementInfoContainsAc ("achievement_grand_slam")) {
				result = true;
			}
			return result;
		}
        return true;
	}

	/// <summary>
	/// Request-only counterpart on the same count bands; below 3 nothing is sent.
	/// </summary>
	public void UnLockPlayGame()
	{
		DebugUtils.DebugLog ("unlock achievement controller UnLockHatTrick");
		if (ApplicationModel.UserPlayGameTypeList.Count >= 3 && ApplicationModel.UserPlayGameTypeList.Count < 6) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_hat_trick");
		} else if (ApplicationModel.UserPlayGameTypeList.Count >= 6) {
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_hat_trick");
			GameServiceOption.Instance.UnLockAnAchievement ("achievement_grand_slam");
		}
	}

	/// <summary>
	/// Sends every unlock that is due. Play-count achievements go first, then the optional passive
	/// service init, then the tiers for the current game type chosen as in IsAcUnlock.
	/// </summary>
	public void UnLockAchievement(bool initGameService)
	{
		DebugUtils.DebugLog ("unlock achievement controller UnLockAchievement");
		UnLockPlayGame ();
        
		if (initGameService) {
			GameServiceOption.Instance.GameServiceInitPassive ();
		}
        // Cleared whether or not the init ran, so the flag is always false after this call.
        GameServiceOption.Instance.initGameService = false;
        if (LogModel.Instance.gametype == GameFinalData.LogGameRingType) {
            
            UnlockRingsAchievementByScore (ApplicationModel.HighScore);
        } else if (LogModel.Instance.gametype == GameFinalData.LogGame3MatchType) {
            
            UnlockLink3AchievementByScore (ApplicationModel.HighScore);
        } else if (LogModel.Instance.gametype == GameFinalData.LogGamePopsType) {
            
            UnlockPopsAchievementByScore (ApplicationModel.HighScore);
        } else if (LogModel.Instance.gametype == GameFinalData.LogGameCubesType) {
            
            UnlockCubesAchievementByScore (ApplicationModel.HighScore);
        } else if (LogModel.Instance.gametype == GameFinalData.LogGameLapsType) {
            
            UnlockLapsAchievementByScore (ApplicationModel.HighScore);
        } else if (LogModel.Instance.gametype == GameFinalData.LogGameDokuType) { 

			// Same first-match order as in IsAcUnlock, so the tier requested is the one that check
			// looks for.
			if (ColorDokuApplicationModel.isFinishedCurrModel ("simple 1") ) {
				UnlockDukuAchievementTalent ();
				
			} else if (ColorDokuApplicationModel.isFinishedCurrModel ("simple 3") ) {
				UnlockDokuAchievementExpert ();
				
			} else if (ColorDokuApplicationModel.isFinishedCurrModel ("medium 3") ) {
				UnlockDokuAchievementPro ();
				
			} else if (ColorDokuApplicationModel.isFinishedCurrModel ("hard 2") ) {
				UnlockDokuAchievementMaster ();

			}
		}
	}
	#endregion
}

/*
 * Wraps the EasyMobile GameServices API for sign-in, leaderboards and achievements. It keeps two
 * pieces of state in PlayerPrefs: a per-user list of achievements already unlocked, and a daily
 * counter that limits background sign-in attempts. Awake loads both, so this component must wake
 * before other code queries them. Player-facing actions fall back to GameServiceInit when services
 * are down. Background actions (score reports, progress, unlocks) instead go through
 * GameServiceInitPassive, which allows at most three attempts a day spaced more than 600 seconds
 * apart. Login results arrive through self-removing handlers that relay them to the static
 * delegates.
 */
using EasyMobile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameServiceOption : MonoBehaviour
{
    /// <summary>
    /// Keyed by GameServices.LocalUser.id; each value holds achievement names recorded after a
    /// successful unlock. It stays null until it is loaded from PlayerPrefs or
    /// AddUnlockAchievementInfo first runs, so every reader checks for null before use.
    /// </summary>
    public Dictionary<string, List<string>> unlockAchievementInfo;//用户解锁的成就信息
    public List<string> currentUnlockAchievementList;//现在正在解锁的成就

    /// <summary>
    /// Static, so subscribers need no reference to the instance; each of these four delegates is
    /// null-checked before it is invoked.
    /// </summary>
    public static UserLoginSuccess OnUserLoginSuccess;
    public static UserLoginFail OnUserLoginFail;
    public static UnlockAchievementSuccess OnUnlockAchievementSuccess;
    public static UnlockAchievementFaild OnUnlockAchievementFaild;
    public bool gameserviceUIShow = false;
    /// <summary>
    /// Setting true stamps ApplicationModel.LastPreResumeTime with the current local seconds.
    /// GameServiceInit, GameServiceInitPassive and ShowAchievementsUI set it just before platform
    /// UI may appear; setting false only clears the flag.
    /// </summary>
    public bool GameserviceUIShow
    {
        get { return gameserviceUIShow; }
        set
        {
            gameserviceUIShow = value;
            if (value)
            {
                ApplicationModel.LastPreResumeTime = (long)GameUtils.GetLocalSecondTime();
            }
        }
    }

    /// <summary>
    /// Both login handlers remove these subscriptions on the first result, so every Init call that
    /// should relay a result needs its own call to this method first.
    /// </summary>
    public void AddUserLoginListener()
    {
        GameServices.UserLoginSucceeded += OnUserLoginSucceeded;
        GameServices.UserLoginFailed += OnUserLoginFaild;

    }

    public void RemoveUserLoginListener()
    {
        GameServices.UserLoginSucceeded -= OnUserLoginSucceeded;
        GameServices.UserLoginFailed -= OnUserLoginFaild;
    }
    /// <summary>
    /// Unsubscribes before raising OnUserLoginSuccess, so a later login result is relayed only if
    /// AddUserLoginListener is called again.
    /// </summary>
    private void OnUserLoginSucceeded()
    {
        DebugUtils.DebugLog("gameservice option user login login successfully");
        RemoveUserLoginListener();
        if (OnUserLoginSuccess != null)
        {
            OnUserLoginSuccess();
        }
    }

    /// <summary>
    /// Same self-removing pattern as the success handler; the failure is passed on to
    /// OnUserLoginFail.
    /// </summary>
    private void OnUserLoginFaild()
    {
        DebugUtils.DebugLog("gameservice option user login login fail");
        RemoveUserLoginListener();
        if (OnUserLoginFail != null)
        {
            OnUserLoginFail();
        }

    }

    /// <summary>
    /// Gate for UnLockAnAchievement: while false, an unlock requested with services down starts no
    /// sign-in attempt.
    /// </summary>
    [HideInInspector] public bool initGameService = false;

    /// <summary>
    /// Throttle state for background sign-in; it is written to the PlayerPrefs key
    /// "dailyGameServiceInitPassive" on every change.
    /// </summary>
    private DailyGameServiceInitPassive dailyGameServiceInitPassive;
    /// <summary>
    /// Instance keeps the first component to wake. Loading the throttle and the
    /// unlocked-achievement map here lets GameServiceInitPassive and
    /// UnlockAchievementInfoContainsAc see the persisted values from the start.
    /// </summary>
    private void Awake()
    {
        DebugUtils.DebugLog("gameservice option awake start");
        if (Instance == null)
        {
            Instance = this;
        }
        DontDestroyOnLoad(this);
        InitResetDailyGameServiceInitPassive();
        GetLocalUnlockAchievementInfo();
        DebugUtils.DebugLog("gameservice option awake end");

    }
    public static GameServiceOption Instance;


    public bool CheckGameServiceInitialized()
    {
        return GameServices.IsInitialized();
    }

    //外部调用 检查下本地的成就信息
    public bool UnlockAchievementInfoContainsAc(string achievementName)
    {
        // Answers from the local record only, without asking the service. Returns false when
        // nothing is stored, when services aren't initialized (there is no user id to look up), or
        // when the current user has no entry.
        if (unlockAchievementInfo == null)
        {
            return false;
        }
        if (!GameServices.IsInitialized())
        {
            return false;
        }
        string userid = GameServices.LocalUser.id;
        if (!unlockAchievementInfo.ContainsKey(userid))
        {
            return false;
        }
        List<string> unlockachievementList = unlockAchievementInfo[userid];
        return unlockachievementList.Contains(achievementName);
    }

    /// <summary>
    /// Replaces the whole map with the stored JSON; when the key is absent the field is left
    /// unchanged.
    /// </summary>
    public void GetLocalUnlockAchievementInfo()
    {
        DebugUtils.DebugLog("gameservice option GetLocalUnlockAchievementInfo");
        if (PlayerPrefs.HasKey("unlockAchievementInfo"))
        {
            string strachievements = PlayerPrefs.GetString("unlockAchievementInfo");
            DebugUtils.DebugLog("gameservice option achievement ==" + strachievements);
            unlockAchievementInfo = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(strachievements);
        }
    }

    /// <summary>
    /// Serializes the entire map, so each call rewrites the entries of every user, not just the
    /// current one.
    /// </summary>
    public void SaveUnlockAchievementInfoToLocal()
    {
        DebugUtils.DebugLog("gameservice option SaveUnlockAchievementInfoToLocal");
        PlayerPrefs.SetString("unlockAchievementInfo", JsonConvert.SerializeObject(unlockAchievementInfo));

    }


    /// <summary>
    /// Interactive sign-in: no daily limit applies, and nothing happens when services are already
    /// initialized.
    /// </summary>
    public void GameServiceInit()
    {
        DebugUtils.DebugLog("gameservice option GameServiceInit.");
        if (GameServices.IsInitialized())
        {

        }
        else
        {
            GameserviceUIShow = true;
            DebugUtils.DebugLog("gameservice option GameServiceInit init game service");
            AddUserLoginListener();
            GameServices.Init();
        }
    }

    public void GameServiceInitPassive()
    {
        DebugUtils.DebugLog("gameservice option GameServiceInit.");
        // Skips when services are already initialized, when the last counted attempt was 600
        // seconds ago or less (both times from GetLocalSecondTime), or when three attempts were
        // made today. Example: attempts at 1000 s and 1700 s both pass, since 700 > 600; one at
        // 2200 s is skipped because 500 <= 600.
        if (GameServices.IsInitialized() || (long)GameUtils.GetLocalSecondTime() - dailyGameServiceInitPassive.lastRequestTimeStamp <= 600 || dailyGameServiceInitPassive.time >= 3)
        {
        }
        else
        {
            GameserviceUIShow = true;
            // Counts and persists the attempt before Init, so the limit holds even if login never
            // reports back or the app closes mid-login.
            ResetDailyGameServiceInitPassive();
            DebugUtils.DebugLog("gameservice option GameServiceInit init game service");
            AddUserLoginListener();
            GameServices.Init();
        }
    }

    /// <summary>
    /// Despite its name, this increments the attempt count and stamps the current date and time,
    /// then saves. It never sets the count back to zero.
    /// </summary>
    public void ResetDailyGameServiceInitPassive()
    {
        dailyGameServiceInitPassive.time += 1;
        dailyGameServiceInitPassive.lastDailyCheckDate = (long)GameUtils.GetLocalCurrentDateSeconds();
        dailyGameServiceInitPassive.lastRequestTimeStamp = (long)GameUtils.GetLocalSecondTime();
        PlayerPrefs.SetString("dailyGameServiceInitPassive", JsonUtility.ToJson(dailyGameServiceInitPassive));
    }

    /// <summary>
    /// The count returns to zero only here. A stored lastDailyCheckDate earlier than today's local
    /// midnight means a new day, so a fresh record with time 0 and lastRequestTimeStamp 0 replaces
    /// it. Awake calls this, so a session that crosses midnight keeps counting against the earlier
    /// day until this runs again.
    /// </summary>
    public void InitResetDailyGameServiceInitPassive()
    {
        if (PlayerPrefs.HasKey("dailyGameServiceInitPassive"))
        {
            string strdailygameserviceini = PlayerPrefs.GetString("dailyGameServiceInitPassive");
            // Read with Json.NET although it is written with JsonUtility; both map the three
            // public fields by name.
            dailyGameServiceInitPassive = JsonConvert.DeserializeObject<DailyGameServiceInitPassive>(strdailygameserviceini);
            //  要判断一下 是不是过了一天 如果过了一天 就要初始化这个数据 
            if (dailyGameServiceInitPassive.lastDailyCheckDate < (long)GameUtils.GetLocalCurrentDateSeconds())
            {
                dailyGameServiceInitPassive = new DailyGameServiceInitPassive().SetTime(0).SetLastDailyCheckDate((long)GameUtils.GetLocalCurrentDateSeconds()).SetLastRequestTimeStamp(0);
                PlayerPrefs.SetString("dailyGameServiceInitPassive", JsonUtility.ToJson(dailyGameServiceInitPassive));
            }

        }
        else
        {
            // First run: the record starts with no attempts and a zero request time, so the
            // 600-second spacing never blocks the first attempt.
            dailyGameServiceInitPassive = new DailyGameServiceInitPassive().SetTime(0).SetLastDailyCheckDate((long)GameUtils.GetLocalCurrentDateSeconds()).SetLastRequestTimeStamp(0);
            PlayerPrefs.SetString("dailyGameServiceInitPassive", JsonUtility.ToJson(dailyGameServiceInitPassive));
        }
    }




    /// <summary>
    /// A struct, so each Set method changes the copy it is called on and returns that copy. Only
    /// the value at the end of a chain holds every setting, and it must be assigned back to take
    /// effect.
    /// </summary>
    public struct DailyGameServiceInitPassive
    {
        public int time;
        public long lastDailyCheckDate;
        public long lastRequestTimeStamp;

        public DailyGameServiceInitPassive(int time, long lastDailyCheckDate, long lastRequestTimeStamp)
        {
            this.time = time;
            this.lastDailyCheckDate = lastDailyCheckDate;
            this.lastRequestTimeStamp = lastRequestTimeStamp;
        }

        public DailyGameServiceInitPassive SetTime(int time)
        {
            this.time = time;
            return this;
        }

        public DailyGameServiceInitPassive SetLastDailyCheckDate(long lastDailyCheckDate)
        {
            this.lastDailyCheckDate = lastDailyCheckDate;
            return this;
        }

        public DailyGameServiceInitPassive SetLastRequestTimeStamp(long lastRequestTimeStamp)
        {
            this.lastRequestTimeStamp = lastRequestTimeStamp;
            return this;
        }

    }

    /// <summary>
    /// When services are down this only starts interactive sign-in. The leaderboard is not opened
    /// once login completes, so the player has to trigger it again.
    /// </summary>
    public void ShowLeaderboardUI()
    {
        if (GameServices.IsInitialized())
        {
            GameServices.ShowLeaderboardUI();
        }
        else
        {
            GameServiceInit();
        }
    }

    public void ShowLeaderboardUIByName(string leaderboardName)
    {
        if (GameServices.IsInitialized())
        {
            GameServices.ShowLeaderboardUI(leaderboardName);
        }
        else
        {
            GameServiceInit();
        }
    }

    /// <summary>
    /// Opens the named board filtered to the weekly time scope; it has the same sign-in fallback as
    /// the other leaderboard methods.
    /// </summary>
    public void ShowLeaderboardUIWeekByName(string leaderboardName)
    {
        if (GameServices.IsInitialized())
        {
            GameServices.ShowLeaderboardUI(leaderboardName, TimeScope.Week);
        }
        else
        {
            GameServiceInit();
        }
    }


    /// <summary>
    /// The score is sent with no completion callback. When services are down it is dropped, and
    /// only a throttled sign-in is attempted.
    /// </summary>
    public void ReportScores(string LeaderboardName, int score)
    {
        if (GameServices.IsInitialized())
        {
            GameServices.ReportScore(score, LeaderboardName, null);
        }
        else
        {
            GameServiceInitPassive();
        }
    }

    /// <summary>
    /// The result arrives later in OnLocalUserScoreLoaded, which only logs it. The else branch
    /// calls GameServices.Init directly, so no login listeners are added, the attempt is not
    /// counted and GameserviceUIShow is not set.
    /// </summary>
    public void LoadLocalUserScore(string LeaderboardName)
    {
        // Make sure that Game Services is initialized.
        if (GameServices.IsInitialized())
        {
            GameServices.LoadLocalUserScore(LeaderboardName, OnLocalUserScoreLoaded);
        }
        else
        {
            GameServices.Init();
        }
    }

    private void OnLocalUserScoreLoaded(string leaderboardName, IScore score)
    {
        if (score != null)
        {
            DebugUtils.DebugLog("gameservice option Your score is: " + score.value);
        }
        else
        {
            DebugUtils.DebugLog("gameservice option You don't have any score reported to leaderboard " + leaderboardName);
        }
    }

    public void ShowAchievementsUI()
    {
        DebugUtils.DebugLog("gameservice option in ShowAchievementsUI");
        if (GameServices.IsInitialized())
        {
            GameserviceUIShow = true;
            DebugUtils.DebugLog("gameservice option ShowAchievementsUI");
            GameServices.ShowAchievementsUI();
        }
        else
        {
            DebugUtils.DebugLog("gameservice ShowAchievementsUI init game service");
            GameServiceInit();
        }
    }

    /// <summary>
    /// Uses the same direct Init fallback as LoadLocalUserScore, bypassing the listeners and the
    /// daily limit.
    /// </summary>
    public void RevealAnAchievement(string achievementName)
    {
        if (GameServices.IsInitialized())
        {
            GameServices.RevealAchievement(achievementName);
        }
        else
        {
            GameServices.Init();
        }
    }

    /// <summary>
    /// Reads the current GameServices.LocalUser.id, so services must be initialized. Each name is
    /// stored once per user, with duplicates ignored, and the map is saved after every call even
    /// when nothing changed.
    /// </summary>
    public void AddUnlockAchievementInfo(string achievementName)
    {
        string userid = GameServices.LocalUser.id;
        if (unlockAchievementInfo == null)
        {
            List<string> templist = new List<string>();

            templist.Add(achievementName);

            unlockAchievementInfo = new Dictionary<string, List<string>>
                {
                    { userid,templist}
                };
        }
        else
        {
            if (unlockAchievementInfo.ContainsKey(userid))
            {
                List<string> templist = unlockAchievementInfo[userid];
                if (!templist.Contains(achievementName))
                {
                    templist.Add(achievementName);
                    unlockAchievementInfo[userid] = templist;
                }
            }
            else
            {
                List<string> templist = new List<string>();
                templist.Add(achievementName);
                unlockAchievementInfo.Add(userid, templist);
            }
        }
        SaveUnlockAchievementInfoToLocal();
    }


    //unlock achievement
    public void UnLockAnAchievement(string achievementName)
    {
        DebugUtils.DebugLog("gameservice option UnLockAnAchievement name=" + achievementName);
        if (GameServices.IsInitialized())
        {
            string userId = GameServices.LocalUser.id;
            // userId is captured before the asynchronous unlock, so the callback reports to the
            // user who asked for it.
            GameServices.UnlockAchievement(achievementName, (success) =>
            {
                if (success)
                {
                    Debug.Log("gameservice option UnLockAnAchievement success name=" + achievementName);
                    // The success event fires only when this device has no record of the name for
                    // this user, so repeated unlocks of one achievement notify once.
                    if (unlockAchievementInfo == null || !unlockAchievementInfo.ContainsKey(userId) || !unlockAchievementInfo[userId].Contains(achievementName))
                    {
                        if (OnUnlockAchievementSuccess != null)
                        {
                            OnUnlockAchievementSuccess(userId, achievementName);
                        }
                    }
                    // Recording runs after the event check; in the reverse order the check would
                    // always find the name and suppress every success event.
                    AddUnlockAchievementInfo(achievementName);

                }
                else
                {
                    Debug.Log("gameservice option UnLockAnAchievement failed name=" + achievementName);
                    if (OnUnlockAchievementFaild != null)
                    {
                        OnUnlockAchievementFaild(userId, achievementName);
                    }

                }
            });

        }
        else
        {
            // The unlock is not queued: with services down it is lost, and at most a throttled
            // sign-in starts.
            if (initGameService)
            {
                GameServiceInitPassive();
            }
        }
    }

    public void ReportAchievementProgress(string achievementName, float progress)
    {
        if (GameServices.IsInitialized())
        {
            GameServices.ReportAchievementProgress(achievementName, progress);
        }
        else
        {
            GameServiceInitPassive();
        }
    }

    /// <summary>
    /// Lists the achievements configured in EasyMobile's settings (EM_Settings), not the player's
    /// progress on the service.
    /// </summary>
    public void GetAllAchievements()
    {
        if (GameServices.IsInitialized())
        {
            Achievement[] achievements = EM_Settings.GameServices.Achievements;
            foreach (var achievement in achievements)
            {
                DebugUtils.DebugLog("gameservice option Achievement name: " + achievement.Name);
            }
        }
        else
        {
            GameServiceInitPassive();
        }
    }

    public delegate void UserLoginSuccess();
    public delegate void UserLoginFail();
    public delegate void UnlockAchievementSuccess(string userid, string achievementName);
    public delegate void UnlockAchievementFaild(string userid, string achievementName);
}

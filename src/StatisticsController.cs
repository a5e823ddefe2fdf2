/*
 * Persistent singleton analytics hub: Awake keeps the first instance in Instance, restores per-key
 * first-occurrence timestamps from PlayerPrefs, and starts or activates the Facebook SDK, whose
 * init callback logs a start event and fetches deferred app-link data for first-launch UTM
 * attribution. Game code calls the Log methods with an event id and attributes; several add an
 * event_aggregate_type of count or calculation into the caller's dictionary, and the retention
 * variants record when each key first happened through GetFirstHappenTime. For laps, rings and
 * cubes events a shorter id is derived by dropping the first two underscore segments.
 * GetShowAdInterVal tracks the gap between ad-show calls per ad type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using Facebook.Unity;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Text;
using System.Timers;

public class StatisticsController : MonoBehaviour
{
    public static StatisticsController Instance;

    /// <summary>
    /// Maps an event key to the Unix time in seconds when it first happened; stored as JSON under
    /// the PlayerPrefs key first_happen_time.
    /// </summary>
    private Dictionary<string, int> first_happen_time;
    /// <summary>
    /// Maps an ad type to the millisecond timestamp of its last GetShowAdInterVal call; held in
    /// memory only, so after a restart the first gap per type is 0 again.
    /// </summary>
    private Dictionary<string, double> mLastShowTime;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            UnityMainThreadDispatcher.Instance();
            // A failure while getting the remote config instance is logged as a warning so the
            // rest of Awake still runs.
            try
            {
                RemoteConfigSingleton remoteConfig = RemoteConfigSingleton.Instance;
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }
            ABTestUtils abtest = ABTestUtils.Instance;
            mLastShowTime = new Dictionary<string, double>();
            // The stored JSON is the one written by GetFirstHappenTime; without it tracking starts
            // from an empty map.
            if (PlayerPrefs.HasKey("first_happen_time"))
            {
                string json = PlayerPrefs.GetString("first_happen_time");
                first_happen_time = JsonConvert.DeserializeObject<Dictionary<string, int>>(json);
            }
            else
            {
                first_happen_time = new Dictionary<string, int>();
            }
        }
        // Keeps this object alive across scene loads such as the ColorDoku load started from the
        // menu; it runs whether or not this instance became Instance.
        DontDestroyOnLoad(this);
        // FB.Init completes asynchronously and reports through InitCallback; OnHideUnity is called
        // when the SDK hides or shows the game.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }
    private void OnDynamicLink(object sender, EventArgs args)
    {

    }
    void InitCallback()
    {
        DebugUtils.DebugLog("FB to InitCallback the Facebook SDK");
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            FB.LogAppEvent("start");
            FB.GetAppLink(OnDeepLinkCallback);
            // Deferred app-link data lets attribution read the UTM values of the link that led to
            // install.
            FB.Mobile.FetchDeferredAppLinkData(OnDeferredAppLinkCallback);
        }
        else
        {
            DebugUtils.DebugLog("Failed to Initialize the Facebook SDK");
        }
    }
    void OnDeepLinkCallback(IAppLinkResult result)
    {
    }
    void OnDeferredAppLinkCallback(IAppLinkResult result)
    {
        // Only a non-empty target URL is parsed.
        if (result.TargetUrl != null && result.TargetUrl.Length > 0)
        {
            Attribution(result.TargetUrl);
        }
    }
    public void Attribution(string url)
    {
        Dictionary<string, string> params_dic = NetworkUtils.ParseQueryParameters(url);

        // All three UTM keys must be in the URL and none may be stored yet, so a partial link
        // stores nothing and the first complete set is never replaced.
        if (params_dic.ContainsKey("utm_campaign") && params_dic.ContainsKey("utm_source") && params_dic.ContainsKey("utm_medium")
            && !PlayerPrefs.HasKey("utm_campaign") && !PlayerPrefs.HasKey("utm_source") && !PlayerPrefs.HasKey("utm_medium"))
        {
            //记录profile
            //由于facebook 会给一个用户发送多次带utm的link，utm本身也多次变化。目前后端只关心用户第一次进入游戏的utm，只记录第一次的utm
            PlayerPrefs.SetString("utm_campaign", params_dic["utm_campaign"]);
            PlayerPrefs.SetString("utm_source", params_dic["utm_source"]);
            PlayerPrefs.SetString("utm_medium", params_dic["utm_medium"]);
        }
    }
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A time scale of 0 pauses time-scaled game logic while the SDK covers the game, and 1
            // resumes it.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void LogEventCalculate(String eventId, float value)
    {
        DebugUtils.DebugLog("LogEventCalculate envent id is :" + eventId);
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes["event_aggregate_type"] = "calculation";
        attributes["value"] = value.ToString();
        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            double score = 0;
            bool parseSuccess = Double.TryParse(attribute.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.NumberFormatInfo.InvariantInfo, out score);
            if (parseSuccess)
            {
            }
        }

        // For example "rings_x_level_win" splits into four parts; the loop builds "_level_win"
        // from parts 2 onward and the Remove below drops the leading underscore, leaving
        // "level_win".
        string[] firebaseSplits = eventId.Split('_');
        if (firebaseSplits.Length > 2)
        {
            if (firebaseSplits[0] == "laps" || firebaseSplits[0] == "rings" || firebaseSplits[0] == "cubes")
            {
                string firebaseEventId = string.Empty;
                for (int i = 2; i < firebaseSplits.Length; i++)
                {
                    firebaseEventId += "_" + firebaseSplits[i];
                }
                firebaseEventId = firebaseEventId.Remove(0, 1);
                DebugUtils.DebugLog("firebase envent id is :" + firebaseEventId);
            }
        }
    }
    private int GetFirstHappenTime(string key)
    {
        // An existing key returns its original time unchanged, so later occurrences never move it.
        if (first_happen_time.ContainsKey(key))
        {
            return first_happen_time[key];
        }
        // Seconds since the Unix epoch, truncated to an int by the cast.
        int curTime = (int)GetUTCCurrentTimeStamp(false);
        first_happen_time[key] = curTime;
        // The whole map is serialized again and saved each time a new key is added.
        string json = JsonConvert.SerializeObject(first_happen_time);
        PlayerPrefs.SetString("first_happen_time", json);
        return curTime;
    }
    public void LogEventWithFirebaseRetentionParam(string eventId, Dictionary<string, string> attributes)
    {

        // This writes into the caller's dictionary, so the caller sees the added key and any value
        // it had under that key is replaced.
        attributes["event_aggregate_type"] = "count";


        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            double score = 0;
            bool parseSuccess = Double.TryParse(attribute.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.NumberFormatInfo.InvariantInfo, out score);
            if (parseSuccess)
            {
            }
        }


        int day = GetFirstHappenTime(eventId);
    }
    public void LogGameTypeEventWithFirebaseRetentionParam(string eventId, Dictionary<string, string> attributes)
    {

        attributes["event_aggregate_type"] = "count";


        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            double score = 0;
            bool parseSuccess = Double.TryParse(attribute.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.NumberFormatInfo.InvariantInfo, out score);
            if (parseSuccess)
            {
            }
        }


        // The retention key is the three strings joined with no separator, so eventId "e",
        // gametype "g" and gamemode "m" give "egm"; both attribute keys must be present or the
        // indexer throws KeyNotFoundException.
        int day = GetFirstHappenTime(eventId + attributes["gametype"] + attributes["gamemode"]);
    }
    public void LogEventWithFirebaseRetention(string eventId)
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes["event_aggregate_type"] = "count";
        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            double score = 0;
            bool parseSuccess = Double.TryParse(attribute.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.NumberFormatInfo.InvariantInfo, out score);
            if (parseSuccess)
            {
            }
        }

        // The first-occurrence time is recorded before the laps, rings and cubes id is derived.
        int day = GetFirstHappenTime(eventId);

        string[] firebaseSplits = eventId.Split('_');

        if (firebaseSplits.Length > 2)
        {
            if (firebaseSplits[0] == "laps" || firebaseSplits[0] == "rings" || firebaseSplits[0] == "cubes")
            {
                string firebaseEventId = string.Empty;
                for (int i = 2; i < firebaseSplits.Length; i++)
                {
                    firebaseEventId += "_" + firebaseSplits[i];
                }
                firebaseEventId = firebaseEventId.Remove(0, 1);
                DebugUtils.DebugLog("fireBaseEventId envent id is :" + firebaseEventId);
            }
        }
    }

    public void LogAdLeavingApplication(string adtype, string unitid)
    {
    }

    public double GetShowAdInterVal(string adtype)
    {
        // Example: calls for the same type at 1000 ms and then at 4500 ms return 3500; each call
        // also becomes the baseline for the next.
        double curTimeStamp = GetUTCCurrentTimeStamp(true);
        double interval;
        if (mLastShowTime.ContainsKey(adtype))
        {
            interval = curTimeStamp - mLastShowTime[adtype];
        }
        else
        {
            // The first call for a type returns 0, the value the exception loggers test for.
            interval = 0;
        }
        mLastShowTime[adtype] = curTimeStamp;
        return interval;
    }
    public void LogAdShow(AdUnit adUnit, double delay)
    {
    }
    public void LogSeceneReady(string scene, double delay)
    {
    }
    public void LogAdFailureTime(string adtype, double duration, bool first)
    {
    }
    public void LogAdGuardOverTime()
    {
    }
    public void LogAdNetstate(string state, double delay)
    {
    }
    public void LogAdRequestSuccess(AdUnit adUnit, double delay)
    {
    }
    public void LogBannerDuration(AdUnit adUnit, double delay)
    {
    }
    public void LogAdRequestStartShow(AdUnit adUnit)
    {
    }
    public void LogAdRequestShow(AdUnit adUnit, double delay)
    {
    }
    public void LogAdRequestReward(AdUnit adUnit)
    {
    }
    public void LogAdRequestLoad(AdUnit adUnit)
    {
    }
    public void LogAdRequestFail(AdUnit adUnit, string msg, double delay)
    {
    }
    public void LogEventIdCalculate(string target, double value)
    {
    }

    public void LogEventWithParamCount(String eventId, Dictionary<string, string> attributes)
    {
        attributes["event_aggregate_type"] = "count";
        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            double score = 0;
            bool parseSuccess = Double.TryParse(attribute.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.NumberFormatInfo.InvariantInfo, out score);
            if (parseSuccess)
            {
            }
        }
    }
    public void LogEventWithParamListCalculationObj(String eventId, Dictionary<string, object> attributes)
    {
        attributes["event_aggregate_type"] = "calculation";
        foreach (KeyValuePair<string, object> attribute in attributes)
        {
            // The match is on the exact runtime type, so other numeric types such as short do not
            // match, and a null value throws when GetType is called.
            if (attribute.Value.GetType() == typeof(Int32) || attribute.Value.GetType() == typeof(float) || attribute.Value.GetType() == typeof(Int64) || attribute.Value.GetType() == typeof(Double))
            {
            }
        }
    }
    public void LogEventWithParamListCalculation(String eventId, Dictionary<string, string> attributes)
    {
        // Any event_aggregate_type the caller passed is replaced by calculation in the caller's
        // own dictionary.
        attributes["event_aggregate_type"] = "calculation";
        foreach (KeyValuePair<string, string> attribute in attributes)
        {
            double score = 0;
            bool parseSuccess = Double.TryParse(attribute.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.NumberFormatInfo.InvariantInfo, out score);
            if (parseSuccess)
            {
            }
        }
    }
    public void LogEvent(string eventId)
    {
        DebugUtils.DebugLog("eventId envent id is :" + eventId);
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes["event_aggregate_type"] = "count";
        foreach (KeyValuePair<string, string> attribute in attributes)
        {
        }
        string[] firebaseSplits = eventId.Split('_');
        if (firebaseSplits.Length > 2)
        {
            if (firebaseSplits[0] == "laps" || firebaseSplits[0] == "rings" || firebaseSplits[0] == "cubes")
            {
                string firebaseEventId = string.Empty;
                for (int i = 2; i < firebaseSplits.Length; i++)
                {
                    firebaseEventId += "_" + firebaseSplits[i];
                }
                firebaseEventId = firebaseEventId.Remove(0, 1);
                DebugUtils.DebugLog("fireBaseEventId envent id is :" + firebaseEventId);
            }
        }
    }
    void Start()
    {
        DebugUtils.DebugLog("staticscontroller start");
    }
    private void FireBaseLogEvenWithTryCatch(String eventId)
    {
        try
        {
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public static long UTCCurrent()
    {
        DateTime dto = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Convert.ToInt64 rounds to the nearest whole second, unlike the int cast in
        // GetFirstHappenTime, which truncates.
        return Convert.ToInt64((DateTime.UtcNow - dto).TotalSeconds);
    }
    /// <summary>
    /// Returns fractional milliseconds when mill is true and fractional seconds otherwise, both
    /// measured from the Unix epoch in UTC.
    /// </summary>
    public static double GetUTCCurrentTimeStamp(bool mill)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        if (mill)
            return ts.TotalMilliseconds;
        else
            return ts.TotalSeconds;
    }

    public void LogRewardAdException(string gametype, string gamemode, string position, bool ready, string scense = "main_reward")
    {
        DebugUtils.DebugLog("statisticsController LogRewardAdException");
        // Each call updates the reward baseline, so the gap measures the time since the previous
        // reward exception call.
        double gap = GetShowAdInterVal("reward");
        if (ready)
        {
        }
        if (gap == 0.0)
        {
        }
    }

    public void LogRewardAdReady(string gametype, string gamemode, string position, bool ready)
    {
        DebugUtils.DebugLog("statisticsController LogRewardAdReady");
        if (ready)
        {
        }
    }

    public void LogRewardAdTrigger(string gametype, string gamemode, string position)
    {
        DebugUtils.DebugLog("statisticsController LogRewardAdTrigger");
    }

    public void LogRewardAdClick(string gametype, string gamemode, string position)
    {

    }
    public void LogRewardAdComplete(string gametype, string gamemode, string position)
    {
        DebugUtils.DebugLog("statisticsController LogRewardAdComplete");
    }

    public void LogRewardAdInterrupt(string gametype, string gamemode, string position)
    {
        DebugUtils.DebugLog("statisticsController LogRewardAdInterrupt");
    }

    public void LogInterAdException(string gametype, string gamemode, string position, bool ready, string scense = "main_reward")
    {
        Debug.Log("statisticsController LogInterAdException");
        // The inter key is shared with LogInterAdShow, so a call to either one resets the baseline
        // for the other.
        double gap = GetShowAdInterVal("inter");
        if (ready)
        {
        }
        if (gap == 0.0)
        {
        }
    }

    public void LogInterAdShow(string gametype, string gamemode, string position)
    {
        double gap = GetShowAdInterVal("inter");
    }

    public void LogInterAdClose(string gametype, string gamemode, string position)
    {

    }

    public void LogInterAdClick(string gametype, string gamemode, string position)
    {

    }

    public void LogNativeAdException(string gametype, string gamemode, string position, bool ready, string scense = "main_reward")
    {
        // Native ads keep their own gap baseline under the native key.
        double gap = GetShowAdInterVal("native");
        if (ready)
        {
        }
        if (gap == 0.0)
        {
        }
    }

    public void LogNativeAdShow(string gametype, string gamemode, string position)
    {

    }

    public void LogNativeAdClick(string gametype, string gamemode, string position)
    {

    }

    void Update()
    {

    }
}

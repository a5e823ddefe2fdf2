/*
 * Static helpers shared across the game. They cover coroutines that move or spin a GameObject
 * frame by frame, and Unix-time values in seconds or milliseconds on the local wall clock or UTC.
 * Also included are countdown formatting, PlayerPrefs wrappers with defaults for missing keys, and
 * DOTween helpers that park a UI element just past a screen edge and slide it back. No state is
 * kept between calls, and the coroutines must be started by a MonoBehaviour with StartCoroutine.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class GameUtils
{

    /// <summary>
    /// Moves go along a parabola from its position to `to`, at constant speed along the chord, and
    /// forces z to 0. At distance r along a chord of length L, the sideways offset is tweak * r *
    /// (r / L - 1): zero at both ends and largest, tweak * L / 4, at the middle. With L = 4 and
    /// tweak = 1, the midpoint sits 1 unit right of the travel direction; a negative tweak bends
    /// left. onComplete fires once, on the first frame whose travelled fraction exceeds
    /// callbackPercent, and is never called if go already sits at `to`.
    /// </summary>
    public static IEnumerator moveToWithConic(GameObject go, Vector3 to, float totalTime, float tweak, float callbackPercent, Action onComplete, bool hideAfterAnimation = false)
    {
        Vector3 from = go.transform.position;
        float x_placement = from.x;
        float y_placement = from.y;

        Vector3 vec = to - from;

        //b and a are constants for the curve
        float b = -tweak;
        float a = tweak * (1.0f / vec.magnitude);

        //speed of moving object
        float speed = vec.magnitude / totalTime;

        float angle = Mathf.Atan2(vec.y, vec.x);

        float trange = vec.magnitude;
        float rangeEslaped = 0;

        bool hasCallbacked = false;

        while (rangeEslaped < trange)
        {
            //curve formula
            float movementx = (Mathf.Cos(angle) * rangeEslaped) - (Mathf.Sin(angle)) * (a * rangeEslaped * rangeEslaped + b * rangeEslaped) + x_placement;
            float movementy = (Mathf.Sin(angle) * rangeEslaped) + (Mathf.Cos(angle)) * (a * rangeEslaped * rangeEslaped + b * rangeEslaped) + y_placement;
            go.transform.position = new Vector3(movementx, movementy, 0f);
            //Increase the distance to go by speed time.deltatime.
            rangeEslaped += speed * Time.deltaTime;

            if (!hasCallbacked && rangeEslaped / trange > callbackPercent)
            {
                hasCallbacked = true;
                onComplete();
            }

            //Wait until next frame.
            yield return null;
        }

        // Hiding is optional and happens only after the last frame of movement.
        if (hideAfterAnimation)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Same curve without the early callback. Here onComplete runs after the loop, so it fires even
    /// for a zero-length move.
    /// </summary>
    public static IEnumerator moveToWithConic(GameObject go, Vector3 to, float totalTime, float tweak, Action onComplete)
    {
        Vector3 from = go.transform.position;
        float x_placement = from.x;
        float y_placement = from.y;

        Vector3 vec = to - from;

        //b and a are constants for the curve
        float b = -tweak;
        float a = tweak * (1.0f / vec.magnitude);

        //speed of moving object
        float speed = vec.magnitude / totalTime;

        float angle = Mathf.Atan2(vec.y, vec.x);

        float trange = vec.magnitude;
        float rangeEslaped = 0;

        while (rangeEslaped < trange)
        {
            //curve formula
            float movementx = (Mathf.Cos(angle) * rangeEslaped) - (Mathf.Sin(angle)) * (a * rangeEslaped * rangeEslaped + b * rangeEslaped) + x_placement;
            float movementy = (Mathf.Sin(angle) * rangeEslaped) + (Mathf.Cos(angle)) * (a * rangeEslaped * rangeEslaped + b * rangeEslaped) + y_placement;
            go.transform.position = new Vector3(movementx, movementy, 0f);

            //Increase the distance to go by speed time.deltatime.
            rangeEslaped += speed * Time.deltaTime;

            //Wait until next frame.
            yield return null;
        }
        onComplete();//执行完动画那么 之前的金币数目都可以显示了
    }

    /// <summary>
    /// Never ends by itself. Each tick subtracts rotate degrees from the z angle; for example, 10
    /// every 0.1 s turns clockwise at 100 degrees per second until the coroutine is stopped.
    /// </summary>
    public static IEnumerator GameObjectRotate(GameObject rotateobject, float waitSeconds, float rotate)
    {
        while (true)
        {
            Vector3 rotationVector = rotateobject.transform.rotation.eulerAngles;
            rotationVector.z -= rotate;
            rotateobject.transform.rotation = Quaternion.Euler(rotationVector);
            yield return new WaitForSeconds(waitSeconds);
        }
    }

    /// <summary>
    ///     Converts a htmlstring into a Unity3d Color.
    /// </summary>
    /// <param name="colorStr">The html string you want to convert into a Color, ex: #FFFFFFFF</param>
    /// <returns></returns>
    public static Color HtmlHexStringToColor(string colorStr)
    {
        Color newColor;
        ColorUtility.TryParseHtmlString(colorStr, out newColor);
        return newColor;
    }


    // 这里拿到0点的时间搓 以后判断一天的时候应该都可以用到
    public static long ZeroTimeBySecondTimeStamp(long time)
    {
        // Integer division truncates to the start of the UTC day, e.g. 90000 gives 86400. The
        // boundary is UTC midnight, not local, because whole 86400-second days are counted from
        // the epoch.
        return (time / 86400) * 86400;
    }
    // 这里拿到0点的时间搓 以后判断一天的时候应该都可以用到
    public static long ZeroTimeByMillSecondTimeStamp(long time)
    {
        // Millisecond version of the same rounding: 90000000 gives 86400000.
        return (time / 86400000) * 86400000;
    }

    /// <summary>
    /// Steps back whole days to Monday of the same UTC week (Sunday counts as day 6), keeping the
    /// time of day. Example: 0 is the epoch, a Thursday, so nWeek = 3 and the result is -259200,
    /// the Monday before. Pass a day-start value to get Monday's midnight.
    /// </summary>
    public static long GetWeekFirstZeroSecond(long time)
    {
        DateTime PlayDtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime time1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        time1 = time1.AddSeconds(time);
        int nWeek = (int)time1.DayOfWeek - 1;//星期天 0
        if (nWeek == -1) { nWeek = 6; };
        TimeSpan sp = new TimeSpan(nWeek, 0, 0, 0);
        return Convert.ToInt64((time1.Subtract(sp) - PlayDtStart).TotalSeconds);
    }

    /// <summary>
    /// Millisecond version of the same rule; an input of 0 gives -259200000.
    /// </summary>
    public static long GetWeekFirstZeroMillSecond(long time)
    {
        DateTime PlayDtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime time1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        time1 = time1.AddMilliseconds(time);
        int nWeek = (int)time1.DayOfWeek - 1;//星期天 0
        if (nWeek == -1) { nWeek = 6; };
        TimeSpan sp = new TimeSpan(nWeek, 0, 0, 0);
        return Convert.ToInt64((time1.Subtract(sp) - PlayDtStart).TotalMilliseconds);
    }

    /// <summary>
    /// 将秒转换成时间模式 如果传type为second 转换成 时分秒 如果传type是minite 转换成 分秒
    /// </summary>
    /// <param name="time">秒数</param>
    /// <param name="type">转换类型 second minite</param>
    /// <returns></returns>
    public static string TimeFormateStr(int time, string type)
    {
        // Non-positive input short-circuits: "second" gets "00:00:00", and every other type, "MS"
        // included, gets "00:00".
        if (time <= 0)
        {
            if (type == "second")
            {
                return "00:" + "00:" + "00";
            }
            else
            {
                return "00:" + "00";
            }
        }

        int hour = time / 3600;
        string hours = string.Empty;
        if (hour < 10)
        {
            hours = "0" + hour;
        }
        else
        {
            hours = string.Empty + hour;
        }

        int tempsecond = time % 3600;
        int minute = tempsecond / 60;
        int second = tempsecond % 60;
        string minutes = string.Empty;
        if (minute < 10)
        {
            minutes = "0" + minute;
        }
        else
        {
            minutes = string.Empty + minute;
        }
        string seconds = string.Empty;
        if (second < 10)
        {
            seconds = "0" + second;
        }
        else
        {
            seconds = string.Empty + second;
        }

        // Example for 3725: "second" gives "01:02:05". "MS" folds hours into unpadded minutes,
        // giving "62:05" (65 would give "1:05"). Any other type gives "01:02" and drops the
        // seconds. Hours are padded only below 10, so 36000 with "second" gives "10:00:00".
        if (type == "second")
        {
            return hours + ":" + minutes + ":" + seconds;
        }
        else if (type == "MS")
        {
            int minute1 = hour * 60 + minute;
            return minute1 + ":" + seconds;
        }
        else
        {
            return hours + ":" + minutes;
        }



    }

    public static double GetLocalSecondTime()
    {
        // Subtraction ignores DateTimeKind, so this counts seconds since 1970 on the local clock.
        // It differs from UTC seconds by the time-zone offset.
        return (DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local)).TotalSeconds;
    }

    /// <summary>
    /// 获取当前的毫秒数
    /// </summary>
    /// <returns></returns>
    public static double GetLocalMillisecondTime()
    {
        return (DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local)).TotalMilliseconds;
    }

    /// <summary>
    /// 获取本地日期的时间搓
    /// </summary>
    /// <returns></returns>
    public static double GetLocalCurrentDateSeconds()
    {
        // Today's local midnight, on the same scale as GetLocalSecondTime. It stays constant for a
        // whole day, so comparing it with a stored value detects that the day has changed.
        return (DateTime.Now.Date - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local)).TotalSeconds;
    }

    /// <summary>
    /// 获取UTC当前手机的时间错
    /// </summary>
    /// <param name="mill"></param>
    /// <returns></returns>
    public static double GetUTCCurrentTimeStamp(bool mill)
    {
        // Fractional result; mill selects milliseconds instead of seconds.
        TimeSpan time = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        double timeStamp = 0;
        if (mill)
        {
            timeStamp = time.TotalMilliseconds;
        }
        else
        {
            timeStamp = time.TotalSeconds;
        }
        return timeStamp;
    }

    /// <summary>
    /// 获取UTC当前手机的时间错毫秒
    /// </summary>
    /// <returns></returns>
    public static double GetUTCCurrentMilliSecondsTimeStamp()
    {
        TimeSpan time = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return time.TotalMilliseconds;
    }

    /// <summary>
    /// 获取UTC当前手机的时间错秒
    /// </summary>
    /// <returns></returns>
    public static double GetUTCCurrentSecondsTimeStamp()
    {
        TimeSpan time = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return time.TotalSeconds;
    }

    /// <summary>
    /// 获取以秒为单位的时间搓 这个时间可以通用 全球比较一致获取utc时间
    /// </summary>
    /// <returns></returns>
    public static long UTCCurrent()
    {
        System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Convert.ToInt64 rounds to the nearest second instead of truncating, so 12.6 seconds
        // becomes 13.
        return System.Convert.ToInt64((System.DateTime.UtcNow - startTime).TotalSeconds);
    }

    /// <summary>
    /// Determine whether a string is valid JSON.
    /// </summary>
    /// <param name="strInput"></param>
    /// <returns></returns>
    public static bool IsValidJson(string strInput)
    {
        // Returns true when the trimmed text starts and ends with a matching brace or bracket, so
        // "{abc}" gives true and "42" gives false. A null input throws at Trim.
        strInput = strInput.Trim();
        if ((strInput.StartsWith("{") && strInput.EndsWith("}")) || //For object
            (strInput.StartsWith("[") && strInput.EndsWith("]"))) //For array
        {
            try
            {
                return true;
            }
            catch (JsonReaderException jex)
            {
                //Exception in parsing json
                Console.WriteLine(jex.Message);
                return false;
            }
            catch (Exception ex) //some other exception
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    //--------------------------------统一存储方式 统一提交方式 这样容易出现问题---------------------------------------
    public static void SavePrefInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static void SavePreFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    public static void SavePreString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int GetPreInt(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return 0;
    }
    public static float GetPreFloat(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetFloat(key);
        }
        return 0;
    }

    public static string GetPreString(string key)
    {
        // Returns null instead of PlayerPrefs' empty-string default when the key is absent, so
        // callers can tell a missing value from an empty one.
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return null;
    }

    //----------------------------------------------------------------------------------------------------

    public static UIScreenPos SetUIToLeftScreen(GameObject obj)
    {
        // Parks obj just past the left edge at x = -screenW - width / 2; for example, screenW 1080
        // and width 200 give -1180, with y and z kept. The returned value holds the original local
        // position, to tween back to, and the parked one. The other three edge helpers follow the
        // same rule using screenW or screenH and the matching size.
        float width = obj.transform.GetComponent<RectTransform>().rect.width;
        Vector3 oriPos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(-ApplicationModel.screenW - width / 2f, oriPos.y, oriPos.z);
        return new UIScreenPos().SetOriPos(oriPos).SetEndPos(obj.transform.localPosition);
    }

    public static UIScreenPos SetUIToRightScreen(GameObject obj)
    {
        float width = obj.transform.GetComponent<RectTransform>().rect.width;
        Vector3 oriPos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(ApplicationModel.screenW + width / 2f, oriPos.y, oriPos.z);
        return new UIScreenPos().SetOriPos(oriPos).SetEndPos(obj.transform.localPosition);
    }

    public static UIScreenPos SetUIToTopScreen(GameObject obj)
    {
        float height = obj.transform.GetComponent<RectTransform>().rect.height;
        Vector3 oriPos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(oriPos.x, ApplicationModel.screenH + height / 2f, oriPos.z);
        return new UIScreenPos().SetOriPos(oriPos).SetEndPos(obj.transform.localPosition);
    }

    public static UIScreenPos SetUIToButtomScreen(GameObject obj)
    {
        float height = obj.transform.GetComponent<RectTransform>().rect.height;
        Vector3 oriPos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(oriPos.x, -ApplicationModel.screenH - height / 2f, oriPos.z);
        return new UIScreenPos().SetOriPos(oriPos).SetEndPos(obj.transform.localPosition);
    }

    /// <summary>
    /// Half-second DOTween local move; OutBack overshoots endPos slightly before settling.
    /// </summary>
    public static Tween UIBottomToTargetTween(GameObject obj, Vector3 endPos)
    {
        return obj.transform.DOLocalMove(endPos, 0.5f, false).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// InBack pulls slightly backward first, then accelerates into endPos over the same half
    /// second.
    /// </summary>
    public static Tween UITargetToButtomTween(GameObject obj, Vector3 endPos)
    {
        return obj.transform.DOLocalMove(endPos, 0.5f, false).SetEase(Ease.InBack);
    }

}

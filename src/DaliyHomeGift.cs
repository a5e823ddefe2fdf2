/*
 * Holds the daily home gift state: the daily claim limit, the last check date, the list of refresh
 * intervals, the claims made so far and the last claim time. Values come through the five-argument
 * constructor, or through the empty constructor followed by chained setters.
 */
using System.Collections.Generic;

public class DaliyHomeGift
{
    /// <summary>
    /// 每日最多领取礼包的次数
    /// </summary>
    public int dailyGiftNum;
    /// <summary>
    /// 上次签到日期
    /// </summary>
    public long lastDailyCheckDate;
    /// <summary>
    /// 刷新间隔时间
    /// </summary>
    public List<int> intervalsecond;
    /// <summary>
    /// 当前领取次数
    /// </summary>
    public int currentNum;
    /// <summary>
    /// 领取时间
    /// </summary>
    public long lastGiftCoolTime;

    public DaliyHomeGift(int dailyGiftNum, List<int> intervalsecond, int currentNum, long lastGiftCoolTime,long lastDailyCheckDate)
    {
        this.dailyGiftNum = dailyGiftNum;
        this.intervalsecond = intervalsecond;
        this.currentNum = currentNum;
        this.lastGiftCoolTime = lastGiftCoolTime;
        this.lastDailyCheckDate = lastDailyCheckDate;
    }

    public DaliyHomeGift()
    {
    }
    /// <summary>
    /// Each setter writes one field and returns the same instance, so calls chain; the list setter
    /// keeps the caller's list reference rather than a copy.
    /// </summary>
    public DaliyHomeGift DailyGiftNum(int dailyGiftNum)
    {
        this.dailyGiftNum = dailyGiftNum;
        return this;
    }
    public DaliyHomeGift LastDailyCheckDate(long lastDailyCheckDate)
    {
        this.lastDailyCheckDate = lastDailyCheckDate;
        return this;
    }
    public DaliyHomeGift Intervalsecond(List<int> intervalsecond)
    {
        this.intervalsecond = intervalsecond;
        return this;
    }
    public DaliyHomeGift CurrentNum(int currentNum)
    {
        this.currentNum = currentNum;
        return this;
    }
    public DaliyHomeGift LastGiftCoolTime(long lastGiftCoolTime)
    {
        this.lastGiftCoolTime = lastGiftCoolTime;
        return this;
    }
}

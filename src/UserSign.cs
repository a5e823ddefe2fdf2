/*
 * Plain holder for three integer sign-in values; the empty constructor leaves all three at zero.
 */
using UnityEngine;

/// <summary>
/// 用来保存signTime，这相当于一个数据库记录里面的对象
/// </summary>
public class UserSign{
	public int signTime;
    public int signDayZeroTime;
    public int weekSignNum;
	#region 构造
	public UserSign(){
		
	}
    public UserSign (int signTime, int signDayZeroTime, int weekSignNum)
    {
        this.signTime = signTime;
        this.signDayZeroTime = signDayZeroTime;
        this.weekSignNum = weekSignNum;
    }
	#endregion
}

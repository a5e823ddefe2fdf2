/*
 * Gives the spread-effect pool a static handle, and each instance that wakes replaces the earlier
 * one.
 */
using UnityEngine;

public class LapsBombBallSpreadPool : ObjectPool
{
    public static LapsBombBallSpreadPool Instance;

    public LapsBombBallSpreadPool()
    {
    }
    public void Awake()
    {
        Instance = this;
    }
}

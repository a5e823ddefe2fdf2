/*
 * Gives the score-label pool a static handle, which the first instance to wake keeps.
 */
using UnityEngine;

public class LapsAddScorePool : ObjectPool
{

    public static LapsAddScorePool Instance;
    public LapsAddScorePool()
    {
    }

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }



}

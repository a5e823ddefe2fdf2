/*
 * Gives the ball pool a static handle, which the first instance to wake keeps.
 */
using UnityEngine;

public class LapsBallPool : ObjectPool
{
    public static LapsBallPool Instance;

    public LapsBallPool()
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

/*
 * Object pool for dual match balls, reached through a first-instance singleton.
 */
using UnityEngine;

public class DualMatchBallPool : ObjectPool {
    public static DualMatchBallPool Instance;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

/*
 * Object pool for rings; Awake keeps the first instance as Instance and ignores later ones.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Ring pool.
/// </summary>
public class RingPool : ObjectPool
{
    public static RingPool Instance;
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

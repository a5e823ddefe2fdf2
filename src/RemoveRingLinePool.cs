/*
 * Object pool for removal lines; Awake stores the first instance in the static Instance, and later
 * instances leave it unchanged.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Ring line pool.
/// </summary>
public class RemoveRingLinePool : ObjectPool
{
    public static RemoveRingLinePool Instance;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

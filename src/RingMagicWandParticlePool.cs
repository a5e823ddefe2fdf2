/*
 * Object pool for magic-wand particles; Awake stores the first instance in Instance, and later
 * ones leave it unchanged.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Ring particle pool.
/// </summary>
public class RingMagicWandParticlePool : ObjectPool
{
    public static RingMagicWandParticlePool Instance;
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

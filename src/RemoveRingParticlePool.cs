/*
 * Object pool for removal particles; Awake keeps the first instance in Instance, and later ones do
 * not replace it.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Ring particle pool.
/// </summary>
public class RemoveRingParticlePool : ObjectPool
{
    public static RemoveRingParticlePool Instance;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

/*
 * Gives the particle pool a static handle, which the first instance to wake keeps.
 */
using UnityEngine;

public class LapsBombParticlePool : ObjectPool
{
    public static LapsBombParticlePool Instance;

    public LapsBombParticlePool()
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

/*
 * Only the first pool to wake becomes Instance.
 */
using UnityEngine;

public class PopsObjectPool : ObjectPool
{
    public static PopsObjectPool Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

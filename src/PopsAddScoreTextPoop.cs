/*
 * Only the first pool to wake is registered as Instance.
 */
using UnityEngine;

public class PopsAddScoreTextPoop : ObjectPool
{
    public static PopsAddScoreTextPoop Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

using UnityEngine;

/// <summary>
/// Pool of the level buttons of SelectLevelPanel; only the first instance is stored in Instance.
/// </summary>
public class DokuBtnPool : ObjectPool
{
    public static DokuBtnPool Instance;

    /// <summary>
    /// True once the pool holds its first pooledAmount buttons.
    /// </summary>
    public bool FinishedInstantiateObject
    {
        get { return inited; }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

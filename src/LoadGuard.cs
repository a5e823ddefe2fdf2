using System;

/// <summary>
/// The start-up load guard. Until the first ad of a type has loaded, that type's LoadScheduler
/// holds its loading quota and hands it to one platform at a time. The scheduler reports the first
/// loaded ad here with ready(); the guard is then released, and the release callback gives every
/// platform of that type its quota.
/// </summary>
public class LoadGuard
{
    protected static LoadGuard _instance;

    public static LoadGuard Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadGuard();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first ad of adType has loaded: its guard is released at once.
    /// </summary>
    public void ready(string adType, Action onRelease)
    {
        DebugUtils.DebugLog("Broker log LoadGuard ready:" + adType);
        if (onRelease != null)
        {
            onRelease();
        }
    }
}

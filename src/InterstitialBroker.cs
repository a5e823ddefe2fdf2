#if UNITY_EDITOR
#else
#if UNITY_IPHONE
#endif
#endif
using UnityEngine;

public abstract class InterstitialBroker : ADBroker
{
    protected GameObject mRoot;
    protected bool isLoaded = false;
    public InterstitialBroker(AdUnit unitID)
        : base(unitID, "inter")
    {
    }

    public override void Show(GameObject panel)
    {
        base.Show();
    }
    public override void Hide() { }
}

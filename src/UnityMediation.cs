/*
 * Unity component that initializes Monetization on Start and creates one interstitial and one
 * rewarded broker. Its public methods forward load and show to those brokers, and native ad calls
 * to WWGMADManager.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class UnityMediation : MonoBehaviour
{
    protected UnityInterstitialBroker mInterBroker;
    protected UnityRewardVideoBroker mRewardBroker;
    public GameObject NativePanel;
	public UnityMediation ()
	{
	}

    private void Start()
    {
        // Initialize runs before the brokers so their first LoadAD can poll; the second argument
        // enables test mode.
        Monetization.Initialize("YOUR_UNITY_GAME_ID", true);
        mInterBroker = new UnityInterstitialBroker(new AdUnit { unitId = "video", adType = "inter", adPlatform = "unity", priority = 0f, loadPriority = 0f }, gameObject);
        mInterBroker.LoadAD();
        mRewardBroker = new UnityRewardVideoBroker(new AdUnit { unitId = "rewardedVideo", adType = "reward", adPlatform = "unity", priority = 0f, loadPriority = 0f });
        mRewardBroker.LoadAD();
    }

    public void LoadInter()
    {
        mInterBroker.LoadAD();
    }
    public void InterShow()
    {
        mInterBroker.Show();
    }

    public void LoadReward()
    {
        mRewardBroker.LoadAD();
    }
    public void RewardShow()
    {
        mRewardBroker.Show();
    }

    public void ShowNative()
    {
        WWGMADManager.Instance.ShowNative(NativePanel);
    }
    public void HideNative()
    {
        WWGMADManager.Instance.HideNative();
    }
}

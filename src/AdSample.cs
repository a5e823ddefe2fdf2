/*
 * Each load picks one of two placement names at random, stores it in a field and passes it to the
 * ad manager; the matching show call reuses that stored name. So a load should come before its
 * show. Every load and show is logged.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdSample : MonoBehaviour
{
    protected string inter_scene;
    protected string reward_scene;

    public AdSample()
    {
    }

    public void LoadInter()
    {
        // The integer Random.Range excludes its upper bound, so rand is 0 or 1 and one of the two
        // cases always runs.
        int rand = Random.Range(0, 2);
        switch (rand)
        {
            case 0:
                inter_scene = "main_inter";
                WWGMADManager.Instance.LoadInter(inter_scene);
                break;
            case 1:
                inter_scene = "inter";
                WWGMADManager.Instance.LoadInter(inter_scene);
                break;
        }
        DebugUtils.DebugLog("AdSample-inter_scene:" + inter_scene);
    }

    public void ShowInter()
    {
        // Before any LoadInter call, inter_scene is still null.
        WWGMADManager.Instance.ShowInter(inter_scene);
        DebugUtils.DebugLog("AdSample-ShowInter:" + inter_scene);
    }

    public void LoadReward()
    {
        int rand = Random.Range(0, 2);
        switch (rand)
        {
            case 0:
                reward_scene = "main_reward";
                WWGMADManager.Instance.LoadReward(reward_scene);
                break;
            case 1:
                reward_scene = "reward";
                WWGMADManager.Instance.LoadReward(reward_scene);
                break;
        }
        DebugUtils.DebugLog("AdSample-LoadReward:" + reward_scene);
    }

    public void ShowReward()
    {
        WWGMADManager.Instance.ShowRewardVideo(reward_scene);
        DebugUtils.DebugLog("AdSample-ShowReward:" + reward_scene);
    }
}

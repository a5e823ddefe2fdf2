/*
 * Drives the home-page gift box. When no wait remains and daily gifts are left, it shows an
 * animated box that can be clicked. Otherwise it shows a locked layer with a countdown polled
 * every 0.3 seconds until the gift can be claimed. All state is read from ApplicationModel, and
 * ApplicationModel.OnGiftStateChange triggers a refresh while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;

public class GiftController : MonoBehaviour
{
    [SerializeField] private GameObject box;
    [SerializeField] private GameObject cntdown;
    [SerializeField] private GameObject layer;
    [SerializeField] private GameObject point;
    [SerializeField] private GameObject Gift;
    [SerializeField] private GameObject cutDownImg;
    [SerializeField] private GameObject effectNum;
    [SerializeField] private HomePageController homePageController;

    private bool isReady = false;

    /// <summary>
    /// Requires both a zero wait and isReady, which only UpdateBoxStatus sets.
    /// </summary>
    public void OnGiftButtonClick()
    {
        //判断是否可领取
        if ((ApplicationModel.GetHomeGiftWFCnt() == 0) && isReady)
        {
            MusicController.PlaySoundByName("button");
            StatisticsController.Instance.LogEvent("home_gift_click");
            Gift.SetActive(true);
        }
    }

    private void UpdateBoxStatus()
    {
        // Gifts left today; either none left or a positive wait selects the locked branch.
        int effNum = ApplicationModel.DaliyHomeGift.dailyGiftNum - ApplicationModel.DaliyHomeGift.currentNum;
        if (ApplicationModel.GetHomeGiftWFCnt() > 0 || effNum == 0)
        {
            isReady = false;
            // The coroutine keeps looping while isReady stays false, and ends after
            // UpdateBoxStatus sets it true.
            StartCoroutine(UpdateCntDown());
            layer.SetActive(true);
            // With no gifts left, the countdown text is blank instead of showing a wait.
            if (effNum <= 0)
            {
                cntdown.GetComponent<TextMeshProUGUI>().text = System.String.Empty;
            }
            else
            {
                cntdown.GetComponent<TextMeshProUGUI>().text = GameUtils.TimeFormateStr((int)ApplicationModel.GetHomeGiftWFCnt(), "MS");
            }
            box.GetComponent<Animator>().enabled = false;
            box.SetActive(false);
        }
        else
        {
            cutDownImg.GetComponent<Image>().fillAmount = 0; ;
            layer.SetActive(false);
            box.SetActive(true);
            box.GetComponent<Animator>().enabled = true;
            isReady = true;
            point.SetActive(true);
            box.GetComponent<Animator>().Play("play");
        }
        effectNum.GetComponent<TextMeshProUGUI>().text = (ApplicationModel.DaliyHomeGift.dailyGiftNum - ApplicationModel.DaliyHomeGift.currentNum) + string.Empty;
    }

   

    private void OnEnable()
    {
        //初始化礼物
        cutDownImg.transform.rotation = Quaternion.Euler(0, 180, 180);
        // Refreshes the daily gift record before the first status check. Deactivating the object
        // stops the countdown coroutine, and re-enabling restarts it through UpdateBoxStatus.
        ApplicationModel.InitDaliyHomeGift();
        UpdateBoxStatus();
        ApplicationModel.OnGiftStateChange += GiftStateChange;
    }

    private void OnDisable()
    {
        ApplicationModel.OnGiftStateChange -= GiftStateChange;

    }

    System.Collections.IEnumerator UpdateCntDown()
    {
        while (!isReady)
        {
            int effnum = ApplicationModel.DaliyHomeGift.dailyGiftNum - ApplicationModel.DaliyHomeGift.currentNum;
            int dis = (int)ApplicationModel.GetHomeGiftWFCnt();
            // Once the wait is over with gifts left, UpdateBoxStatus switches to the ready state
            // and sets isReady, which ends this loop. A zero or negative wait with no gifts left
            // keeps polling with blank text.
            if (dis == 0 && effnum > 0)
            {
                this.UpdateBoxStatus();
            }
            else
            if (dis <= 0)
            {
                cntdown.GetComponent<TextMeshProUGUI>().text = System.String.Empty;
                cutDownImg.GetComponent<Image>().fillAmount = 0;
            }
            else
            {
                cntdown.GetComponent<TextMeshProUGUI>().text = GameUtils.TimeFormateStr(dis, "MS");
                cutDownImg.GetComponent<Image>().fillAmount = ApplicationModel.GetHomeGiftWFCntPer(dis);
            }
            yield return new WaitForSeconds(.3f);
        }
    }

    private void GiftStateChange(bool ready)
    {
        // Only a change to not-ready is handled here; a change to ready is picked up by the
        // countdown loop instead.
        if (!ready)
        {
            Debug.Log("in GiftStateChange");
            UpdateBoxStatus();
        }
    }
}

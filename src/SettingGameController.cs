/*
 * Drives the settings panel: the sound on/off toggle, a store rating request and closing the
 * panel. The toggle flips ApplicationModel.openMusic, swaps the two icons and saves the choice.
 * OnEnable redraws the icons from the current flag each time the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class SettingGameController : MonoBehaviour
{
    //音乐音效开关按钮打开时
    [SerializeField]
    private GameObject MusicEffectIcon;

    //音乐音效开关按钮关闭时
    [SerializeField]
    private GameObject MusicEffectCloseIcon;
    void Start()
    {

    }

    void Update()
    {

    }

    public void MusicEffectButtonClick()
    {
        MusicController.PlaySoundByName("button");
        if (ApplicationModel.openMusic == false)
        {
            MusicEffectIcon.SetActive(true);
            MusicEffectCloseIcon.SetActive(false);
            ApplicationModel.openMusic = true;
            // The saved value is inverted relative to the flag: 0 is stored when sound is turned
            // on.
            GameUtils.SavePrefInt(GameFinalData.musicOpenKey, 0);
        }
        else
        {
            MusicEffectIcon.SetActive(false);
            MusicEffectCloseIcon.SetActive(true);
            ApplicationModel.openMusic = false;
            // Turning sound off stores 1 under the same key.
            GameUtils.SavePrefInt(GameFinalData.musicOpenKey, 1);
        }


    }
    public void OnRateBtnClick()
    {
        MusicController.PlaySoundByName("button");
        // Asks EasyMobile to show the platform's store rating prompt.
        StoreReview.RequestRating();
    }

    /// <summary>
    /// 关闭设置页面
    /// </summary>
    public void CloseButton()
    {
        MusicController.PlaySoundByName("button");
        this.gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        // Syncs the icons with the flag, since the flag can change while the panel is hidden.
        if (ApplicationModel.openMusic == false)
        {
            MusicEffectIcon.SetActive(false);
            MusicEffectCloseIcon.SetActive(true);
        }
        else
        {
            MusicEffectIcon.SetActive(true);
            MusicEffectCloseIcon.SetActive(false);
        }
    }
}

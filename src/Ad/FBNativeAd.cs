/*
 * Fills a prefab's text, image and button elements from an Audience Network NativeAd taken from an
 * INativeWrapper, or blanks them when there is none. Show takes ownership of the wrapper it is
 * given: the previous wrapper is disposed there and in OnDestroy, so each ad is released when it
 * is replaced or when the object is destroyed. The clickable state from SetEnable is remembered
 * and applied again on the next Show, and NoAdd is simply Show(null).
 */
using UnityEngine;
using UnityEngine.UI;

using AudienceNetwork;

namespace Ad
{
    public class FBNativeAd : MonoBehaviour
    {
        // UI elements in scene
        [Header("Text:")]
        public Text advertiserName;
        public Text socialContext;
        public Text body;
        public Text sponsored;
        [Header("Images:")]
        public GameObject mediaView;
        public GameObject iconImage;
        [Header("Buttons:")]
        public Button callToActionButton;
        public Button callToActionAdChoise;
        [Header("Ad Choices:")]
        public AdChoices adChoices;

        /// <summary>
        /// Set when the SDK logs an impression for the current ad; cleared by each Show.
        /// </summary>
        bool _impression;
        /// <summary>
        /// Starts true, so the call-to-action stays clickable unless SetEnable(false) was called;
        /// Show applies it again.
        /// </summary>
        bool _clickable = true;
        NativeAd _nativeAd;

        /// <summary>
        /// Owned by this component once it has been passed to Show; disposed when replaced or
        /// destroyed.
        /// </summary>
        INativeWrapper _nativeWrapper;

        private void OnDestroy()
        {
            if (_nativeWrapper != null)
            {
                // The NativeAd came from this wrapper, so the reference is dropped together with
                // it.
                _nativeAd = null;
                _nativeWrapper.Dispose();
            }
            _nativeWrapper = null;
        }

        public void Show(INativeWrapper unit)
        {
            _impression = false;
            if (_nativeWrapper != null)
            {
                _nativeAd = null;
                _nativeWrapper.Dispose();
            }
            _nativeWrapper = unit;
            // A null unit, or one whose Cvt2Native gives no NativeAd, takes the empty branch
            // below.
            _nativeAd = unit != null ? unit.Cvt2Native<NativeAd>() : null;
            Debug.Log("NativeAd nativeAd = FBNativeAdUnit.PopAvaiable(unit);");
            if (_nativeAd != null)
            {
                ADUtil.FixNativePosWithScreenCutSize(mediaView.GetComponent<RectTransform>(), 1);
                ADUtil.FixNativePosWithScreenCutSize(iconImage.GetComponent<RectTransform>(), 1);

                callToActionButton.gameObject.SetActive(true);
                iconImage.gameObject.SetActive(true);
                mediaView.gameObject.SetActive(true);
                adChoices.gameObject.SetActive(true);

                SetEnable(_clickable);
                // Removing before adding keeps a single listener across repeated Show calls
                // instead of stacking duplicates.
                callToActionAdChoise.onClick.RemoveListener(OnAdChoiseClick);
                callToActionAdChoise.onClick.AddListener(OnAdChoiseClick);
                Debug.Log(gameObject.name);
                _nativeAd.RegisterGameObject(gameObject);
                // The media, call-to-action and icon rects become the clickable areas, hit-tested
                // through ADUtil.validCamera4NativeAd.
                _nativeAd.RegisterGameObjectsForInteraction(mediaView.transform as RectTransform, callToActionButton.transform as RectTransform, iconImage.transform as RectTransform, ADUtil.validCamera4NativeAd);
                _nativeAd.NativeAdWillLogImpression = OnAdWillLogImpression;
                adChoices.SetAd(_nativeAd);

                advertiserName.text = _nativeAd.AdvertiserName;
                socialContext.text = _nativeAd.SocialContext;
                body.text = _nativeAd.Body;
                sponsored.text = _nativeAd.SponsoredTranslation;
                callToActionButton.GetComponentInChildren<Text>().text = _nativeAd.CallToAction;
            }
            else
            {
                // Without an ad, the interactive views are hidden and every text is cleared so no
                // stale content stays on screen.
                callToActionButton.gameObject.SetActive(false);
                mediaView.gameObject.SetActive(false);
                iconImage.gameObject.SetActive(false);
                adChoices.gameObject.SetActive(false);
                advertiserName.text = string.Empty;
                socialContext.text = string.Empty;
                body.text = string.Empty;
                sponsored.text = string.Empty;
            }
        }

        void OnAdChoiseClick()
        {
            if (adChoices != null)
            {
                adChoices.AdChoicesTapped();
            }
        }

        public void NoAdd()
        {
            Show(null);
        }

        public void SetEnable(bool value)
        {
            _clickable = value;
            // The null check lets SetEnable run before the button is assigned; the value is still
            // stored for Show.
            if (callToActionButton != null)
            {
                callToActionButton.enabled = value;
            }
        }

        void OnAdWillLogImpression()
        {
            _impression = true;
            Debug.Log("OnAdWillLogImpression " + _nativeAd.uniqueId);
        }

        void Log(string s)
        {
            Debug.Log("FBNativeAd log : " + s);
        }

    }
}

/*
 * Adapts an Audience Network NativeAd to INativeWrapper for custom-UI display: it only holds and
 * hands out the ad, and both Show overloads do nothing.
 */
using AudienceNetwork;
using UnityEngine;

namespace Ad
{
    class FBNativeAdWrapper : INativeWrapper
    {
        NativeAd _nativeAd;
        public FBNativeAdWrapper(NativeAd ad)
        {
            _nativeAd = ad;
            
        }

        public void Dispose()
        {
            if (_nativeAd != null)
            {
                _nativeAd.Dispose();
            }
            _nativeAd = null;
        }

        public void Show(int x, int y, int w, int h, NATIVE_STYLE style)
        {
        }

        public T Cvt2Native<T>()
            where T : class
        {
            // Gives null after Dispose or when T cannot hold a NativeAd.
            return _nativeAd as T;
        }

        public void Show()
        {
        }

        public bool UseCustomUI()
        {
            return true;
        }

    }
}

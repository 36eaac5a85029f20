/*
 * Ties a native banner ad to this component's enabled state: enabling shows the banner if
 * OpenAdManager reports it loaded or otherwise asks it to load, and disabling hides it.
 */
using UnityEngine;

namespace AlneNo.Ads
{
    /// <summary>
    ///  横幅广告控制脚本
    /// </summary>
    [AddComponentMenu("NativeAd/Banner")]
    public class AdBannerCtrl : MonoBehaviour
    {
        /// <summary>
        /// 是否关闭本次广告填充
        /// </summary>
        private bool closeAd = false;

        private void Awake()
        {
        }

        void OnEnable()
        {
            // When closeAd is true, both handlers return before any OpenAdManager call.
            if (closeAd)
            {
                return;
            }

            if(OpenAdManager.Instance.isBannerAdLoaded)
            {
                OpenAdManager.Instance.ShowNativeBannerAd();
            }
            else
            { 
                OpenAdManager.Instance.LoadNativeBannerAd();
            }
        }

        void OnDisable()
        {
            if (closeAd)
            {
                return;
            }

            OpenAdManager.Instance.HideNativeBannerAd();
        }
    }
}

// Stand-in for the game's ad network: a load fills at once, a shown ad is logged ("[ad] ...") and the next one loaded,
// a shown reward video completes at once and raises OnVideoComplete and OnVideoReward.
using System;
using UnityEngine;
using SolrotixUtils;

namespace AlneNo.Ads
{
    public class OpenAdManager : Singleton<OpenAdManager>
    {
        public bool isFullScreenAdLoaded { get; private set; }
        public bool isIntersititialAdLoaded { get; private set; }
        public bool isRewardVideoAdLoaded { get; private set; }
        public bool isBannerAdLoaded { get; private set; }
        public bool isBannerShowing { get; private set; }

        public event Action OnVideoComplete;
        public event Action OnVideoReward;

        /// <summary>Loads one ad of every kind.</summary>
        public void InitWithPreload()
        {
            LoadFullScreenVideoAd();
            LoadNativeIntersititialAd();
            LoadRewardAd();
            LoadNativeBannerAd();
        }

        public void LoadFullScreenVideoAd()
        {
            isFullScreenAdLoaded = true;
        }

        /// <summary>
        /// Shows the loaded full-screen video; with none loaded, shows nothing and loads one only
        /// when loadIfNotLoaded.
        /// </summary>
        public void ShowFullScreenVideoAd(bool loadIfNotLoaded = false)
        {
            if (isFullScreenAdLoaded)
            {
                isFullScreenAdLoaded = false;
                Debug.Log("[ad] full-screen shown");
                LoadFullScreenVideoAd();
            }
            else if (loadIfNotLoaded)
            {
                LoadFullScreenVideoAd();
            }
        }

        public void LoadNativeIntersititialAd()
        {
            isIntersititialAdLoaded = true;
        }

        public void ShowNativeIntersititialAd()
        {
            if (isIntersititialAdLoaded)
            {
                isIntersititialAdLoaded = false;
                Debug.Log("[ad] interstitial shown");
            }
            LoadNativeIntersititialAd();
        }

        public void LoadRewardAd()
        {
            isRewardVideoAdLoaded = true;
        }

        /// <summary>
        /// Plays the loaded reward video to its end: raises OnVideoComplete, then OnVideoReward,
        /// then loads the next. With none loaded, only loads one.
        /// </summary>
        public void ShowRewardAd()
        {
            if (isRewardVideoAdLoaded)
            {
                isRewardVideoAdLoaded = false;
                Debug.Log("[ad] reward video shown");
                if (OnVideoComplete != null)
                {
                    OnVideoComplete();
                }
                if (OnVideoReward != null)
                {
                    OnVideoReward();
                }
            }
            LoadRewardAd();
        }

        public void LoadNativeBannerAd()
        {
            isBannerAdLoaded = true;
        }

        public void ShowNativeBannerAd()
        {
            if (isBannerAdLoaded && !isBannerShowing)
            {
                isBannerShowing = true;
                Debug.Log("[ad] banner shown");
            }
        }

        public void HideNativeBannerAd()
        {
            if (isBannerShowing)
            {
                isBannerShowing = false;
                Debug.Log("[ad] banner hidden");
            }
        }
    }
}

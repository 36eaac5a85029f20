/*
 * On Start, counts a play in a static counter, then shows the full-screen video or interstitial
 * picked by type if OpenAdManager has it loaded, or else only requests a load.
 */
using UnityEngine;

namespace AlneNo.Ads
{
    [AddComponentMenu("NativeAd/FullScreen")]
    public class FullScreenAdCtrl : MonoBehaviour
    {
        public enum TYPE
        {
            FULLSCREEN,
            INTERSITITIAL
        }

        public TYPE type = TYPE.FULLSCREEN;
        /// <summary>
        /// Static, so every instance shares one count; nothing in this class resets it.
        /// </summary>
        private static int PlayCount = 0;
        private const int MAX_PLAY_COUNT = 1;

        /// <summary>
        /// 是否关闭本次广告填充
        /// </summary>
        private bool closeAd = false;

        private void Awake()
        {
        }

        void Start()
        {
            if (closeAd)
                return;
            // Counted before PlayFullScreenAd, so the count is at least 1 at its check.
            PlayCount++;

	        if (type == TYPE.FULLSCREEN) {
		        if (!OpenAdManager.Instance.isFullScreenAdLoaded) {
			        OpenAdManager.Instance.LoadFullScreenVideoAd ();
		        } else {
			        PlayFullScreenAd ();
		        }
	        }
	        else {
                if (!OpenAdManager.Instance.isIntersititialAdLoaded) {
			        OpenAdManager.Instance.LoadNativeIntersititialAd ();
		        } else {
			        PlayFullScreenAd ();
		        }
	        }
        }
        private void PlayFullScreenAd()
        {
            if (closeAd)
                return;

            // Example: first Start takes PlayCount from 0 to 1; 1 >= 1 passes, the ad shows, and
            // the count becomes 2.
            if (PlayCount >= MAX_PLAY_COUNT)
            {
                if (type == TYPE.FULLSCREEN)
                {
                    OpenAdManager.Instance.ShowFullScreenVideoAd();
                }
                else
                {
                    OpenAdManager.Instance.ShowNativeIntersititialAd();
                }
                PlayCount++;
            }
        }
    }
}

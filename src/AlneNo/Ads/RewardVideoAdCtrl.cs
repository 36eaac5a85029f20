/*
 * Loads a reward video ad through OpenAdManager on Start if needed, shows it on PlayAd, and while
 * enabled relays the reward event to scripts on this GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AlneNo.Ads
{
    [AddComponentMenu("NativeAd/RewardVideoAd")]
    public class RewardVideoAdCtrl : MonoBehaviour
    {

        /// <summary>
        /// 是否关闭本次广告填充
        /// </summary>
        private bool closeAd = false;

        private void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            if (closeAd)
                return;
            if (!OpenAdManager.Instance.isRewardVideoAdLoaded) {
		        OpenAdManager.Instance.LoadRewardAd();
	        }
        }

        void OnEnable()
        {
            if (closeAd)
                return;
            // Paired with the removals in OnDisable so a re-enabled object holds one handler, not
            // two that would fire the reward twice.
            OpenAdManager.Instance.OnVideoReward += _OnVideoReward;
            OpenAdManager.Instance.OnVideoComplete += _OnVideoCompleted;
        }

        void OnDisable()
        {
            if (closeAd)
                return;
            OpenAdManager.Instance.OnVideoReward -= _OnVideoReward;
            OpenAdManager.Instance.OnVideoComplete -= _OnVideoCompleted;
        }

        void _OnVideoCompleted()
        {

        }
        
        void _OnVideoReward()
        {
            // SendMessage calls OnRewardVideoAdFinish(true) on every script on this GameObject
            // and, by default, logs an error if none has it.
            this.gameObject.SendMessage("OnRewardVideoAdFinish", true);
        }

        //播放广告
        public void PlayAd()
        {
            OpenAdManager.Instance.ShowRewardAd();
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}

/*
 * Shows the gold reward window. Init sets the amount and reports an ad offer. A finished rewarded
 * video triples the gold and hides the ad button. Cancel then banks whatever amount stands and
 * resets the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using AlneNo.Ads;
using SolrotixUtils;

public class MGetGold : MonoBehaviour {
    public UIRollNumber goldRoll;
    public ParticleSystem dropGoldParticles;
    public GameObject btnPlayAd;
    public GameObject btnPlayCancel;
    public RewardVideoAdCtrl videoAdCtrl;

    public int rewardGold;

    private bool hasPlayAd;

    private void Start () {
        AudioManager.Instance.Play ("open_gift");
    }

    public void Init (int gold) {
        rewardGold = gold;
        goldRoll.targetValue = gold;
        dropGoldParticles.Play ();

        AnalyticsEvent.AdOffer (true);
    }

    //===== 按钮事件 =====
    public void OnButtonDown (string type) {
        AudioManager.Instance.Play ("btn_click");
        switch (type) {
            case "ad":
                videoAdCtrl.PlayAd ();
                AnalyticsEvent.AdStart (true);
                break;
            case "cancel":
                // A skip is logged only if no rewarded video has completed.
                if (!hasPlayAd) {
                    AnalyticsEvent.AdSkip (true);
                }
                // Banks the current amount, which is tripled if the ad finished.
                GameData.Instance.coins += rewardGold;
                GameData.Instance.SaveGameData();
                GameData.Instance.SaveGameData ();
                GetComponent<UIPopAnimate>().PopEnd(()=>{
                    GameManager.instance.ResetGame();
                });

                break;
        }
    }

    //===== AD Finish =====
    private void OnRewardVideoAdFinish (bool reward) {
        // Nothing changes unless the result grants the reward.
        if (!reward) return;
        AnalyticsEvent.AdComplete (true);
        hasPlayAd = true;
        // For example, 50 gold becomes 150. The ad button is hidden right after, so the tripling
        // happens once per window.
        rewardGold *= 3;
        goldRoll.targetValue = rewardGold;
        btnPlayAd.SetActive (false);
        btnPlayCancel.GetComponent<UISwitchChild> ().index = 1;
        dropGoldParticles.Play ();
        AudioManager.Instance.Play ("open_gift");
    }

    private void Update () {

    }
}

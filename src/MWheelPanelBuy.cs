/*
 * Drives the buy panel under the wheel shop pages. InitFromPage takes the gold price for pages 0
 * to 2 from GameConfig.SkinPrices, or switches to the other panel state for later pages, then
 * calls CheckButtonBuy to hide the buy button or set its UIEffect. A purchase picks a random
 * locked skin in the current eight-skin page, sends OnCellShopWheelUnlock upward, charges the gold
 * and saves. A finished rewarded video grants 500 gold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using SolrotixUtils;
using DG.Tweening;
using System.Collections;

public class MWheelPanelBuy : MonoBehaviour
{
    public Text priceText;
    public Text rewardText;

    public int currentPage;
    /// <summary>
    /// Starts at 500. InitFromPage overwrites it for pages 0 to 2 and leaves the previous value for
    /// later pages.
    /// </summary>
    public int costGold = 500;

    public GameObject btnBuy;
    public GameObject btnAd;

    public AlneNo.Ads.RewardVideoAdCtrl rewardVideo;
    private const int PAGE_ITEM_COUNT = 8;

    public void InitFromPage(int page)
    {
        var state = GetComponent<UISwitchChild>();
        if (page == 0)
        {
            costGold = GameConfig.SkinPrices[0];
            priceText.text = costGold.ToString();
            state.index = 0;
        }
        else if (page == 1)
        {
            costGold = GameConfig.SkinPrices[1];
            priceText.text = costGold.ToString();
            state.index = 0;
        }
        else if (page == 2)
        {
            costGold = GameConfig.SkinPrices[2];
            priceText.text = costGold.ToString();
            state.index = 0;
        }
        else{
            state.index = 1;
        }

        currentPage = page;
        CheckButtonBuy();
    }

    public bool IsUnlockFullPage(int page)
    {
        int startIndex = currentPage * PAGE_ITEM_COUNT;
        int endIndex = (currentPage + 1) * PAGE_ITEM_COUNT;
        for (int i = startIndex; i < endIndex; ++i)
        {
            var isUnlock = GameData.Instance.IsSkinUnlock(i);
            if (!isUnlock)
            {
                return false;
            }
        }
        return true;
    }

    public void CheckButtonBuy()
    {
        if (IsUnlockFullPage(currentPage))
        {
            btnBuy.SetActive(false);
        }
        else
        {
            // The button's UIEffect is enabled while gold is below the price.
            btnBuy.GetComponent<Coffee.UIExtensions.UIEffect>().enabled = GameData.Instance.coins < costGold;
            btnBuy.SetActive(true);
        }
    }

    public int UnlockRandom()
    {
        // Skin ids in a page are contiguous, so page 2 covers ids 16 to 23.
        int startIndex = currentPage * PAGE_ITEM_COUNT;
        int endIndex = (currentPage + 1) * PAGE_ITEM_COUNT;
        // Collects the still-locked ids of the current page, or returns -1 when the whole page is
        // owned.
        System.Collections.ArrayList list = new System.Collections.ArrayList();
		for (int i = startIndex; i < endIndex; ++i)
        {
            var isUnlock = GameData.Instance.IsSkinUnlock(i);
            if (!isUnlock)
            {
                list.Add(i);
            }
        }

		if(list.Count >= 1){
            int randIndex = Random.Range(0, list.Count);
            return (int)list[randIndex];
        }else{
            return -1;
        }
    }

    public void OnBuyButton()
    {
        // With too little gold, only an error sound plays. With enough gold but nothing left to
        // unlock, the buy sound plays and nothing is charged.
        if (GameData.Instance.coins < costGold)
        {
            AudioManager.Instance.Play("btn_error", 1f);
        }
        else
        {
            AudioManager.Instance.Play("buy_cost", 1f);
            var id = UnlockRandom();
            if (id >= 0)
            {
                btnBuy.transform.localScale = new Vector3(1f, 1f, 1f);
                btnBuy.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 10, 1f);
                SendMessageUpwards("OnCellShopWheelUnlock", id);
                // Gold is taken after the unlock message is sent. InitFromPage then re-checks the
                // button against the new balance before the save.
                GameData.Instance.coins -= costGold;

                AnalyticsEvent.ItemSpent(AcquisitionType.Soft, "unknown", costGold, "gold");
                InitFromPage(currentPage);
                GameData.Instance.SaveGameData();


                SendMessageUpwards("OnUpdateGold");
                UIManager.Instance.CreateWindow<MUnlockSkin>().Init(id);
            }
        }
    }

    public void OnVideoAdButton()
    {
        AnalyticsEvent.AdStart(true);
        btnAd.transform.localScale = new Vector3(1f, 1f, 1f);
        btnAd.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 10, 1f);
        rewardVideo.PlayAd();
    }

    public void OnRewardVideoAdFinish()
    {
        AnalyticsEvent.AdComplete(true);
        AudioManager.Instance.Play("buy_cost", 1f);
        // Adds a fixed 500 gold, then re-runs InitFromPage so the buy button reflects the new
        // balance.
        GameData.Instance.coins += 500;
        InitFromPage(currentPage);
        SendMessageUpwards("OnUpdateGold");
    }
}

/*
 * Runs the chest-reward window. On Start it fills a nine-cell grid with gold chests and rolls
 * whether a locked reward skin can appear. Each opened cell reports back through
 * OnChestRewardOpen, which refreshes the key display and may turn that cell into the rolled skin.
 * When keys run out, a rewarded video can refill them to three once; after that only the finish
 * control remains. Closing pops the window out and resets the game.
 */
using UnityEngine;
using UnityEngine.Analytics;
using DG.Tweening;
using SolrotixUtils;

public class MChestRoom : MonoBehaviour
{

    public GameObject gridPanel;

    /// <summary>
    /// Holds the skin id rolled in InitGridCell, or -1 when no skin was rolled. It is read each
    /// time a chest opens.
    /// </summary>
    public int canGetSkinId = -1;

    public UISwitchChild bestRewardState;
    public UIAtlasFrame bestRewardWheelIcon;

    public GameObject uiKeyGroup;
    public GameObject uiBonusGroup;
    public GameObject uiFinishCancel;

    public AlneNo.Ads.RewardVideoAdCtrl rewardVideo;

    /// <summary>
    /// Set after a completed video. UpdateKeyState then shows the finish control instead of
    /// offering the video again.
    /// </summary>
    public bool hasPlayAd = false;
    public bool hasGetSkin = false;
    public int openChestCount = 0;

    void Start()
    {
        uiKeyGroup.SetActive(true);
        uiBonusGroup.SetActive(false);
        uiFinishCancel.SetActive(false);
        this.InitGridCell();
        AnalyticsEvent.AdOffer(true);
    }

    public void OnButtonDown(string type)
    {
        AudioManager.Instance.Play("btn_click", 1f);
        if (type == "ad") {
            rewardVideo.PlayAd();
            AnalyticsEvent.AdStart(true);
        }else if(type == "cancel"){
            if (!hasPlayAd) {
                AnalyticsEvent.AdSkip(true);
            }
            CloseWindow();
        }
    }

    public void OnRewardVideoAdFinish(bool reward)
    {
        // An unfinished video grants nothing. A completed one sets keys to exactly three rather
        // than adding to any that remain.
        if (!reward) return;
        AnalyticsEvent.AdComplete(true);
        AudioManager.Instance.Play("get_key", 1f);
        this.hasPlayAd = true;
        GameData.Instance.keys = 3;
        this.UpdateKeyState();
    }

    public int GenerateRewardSkin()
    {
        var unlockCount = 0;
        for (int i = 0; i < GameConfig.RewardSkins.Length; ++i)
        {
            int cellIndex = GameConfig.RewardSkins[i];
            if (GameData.Instance.IsSkinUnlock(cellIndex))
            {
                unlockCount++;
            }
        }

        // The chance falls as more reward skins are owned and is then held within
        // [ChestGetSkinProb, 0.9]. With 2 of 10 owned: 1 - 0.2*0.7 = 0.86.
        var possibility = 1f - (float)unlockCount / GameConfig.RewardSkins.Length * 0.7f;
        print(possibility);
        possibility = Mathf.Clamp(possibility, GameConfig.ChestGetSkinProb, 0.9f);

        float rand = Random.Range(0f, 1f);
        if (rand >= possibility)
        {
            return -1;
        }

        // Picks uniformly among the reward skins that are still locked. It returns -1 if all are
        // owned, even when the roll passed.
        var unUnlockSkin = new System.Collections.Generic.List<int>();
        foreach (var cellIndex in GameConfig.RewardSkins)
        {
            if (!GameData.Instance.IsSkinUnlock(cellIndex))
            {
                unUnlockSkin.Add(cellIndex);
            }
        }
        if (unUnlockSkin.Count == 0)
        {
            return -1;
        }
        var randSkin = Random.Range(0, unUnlockSkin.Count);
        return unUnlockSkin[randSkin];
    }

    public void InitGridCell()
    {
        var parent = gridPanel.transform;
        // Tops the grid up to nine children by cloning the first child, which must exist. A grid
        // that already has nine or more children gets no new ones.
        var needCreateCount = 9 - parent.childCount;
        var gridPrefab = gridPanel.transform.GetChild(0);

        var canGetSkinId = GenerateRewardSkin();
        var canUnlockSkin = canGetSkinId >= 1;

        this.canGetSkinId = canGetSkinId;

        for (int i = 0; i < needCreateCount; i++)
        {
            Instantiate(gridPrefab).SetParent(parent, false);
        }

        var GridList = gridPanel.GetComponentsInChildren<MCellChestReward>();
        for (int i = 0; i < GridList.Length; i++)
        {
            var cell = GridList[i];
            // The int overload of Random.Range excludes the upper bound, so gold falls in [min,
            // max-1].
            var bonusGold = Random.Range(GameConfig.RewardGoldRange[0], GameConfig.RewardGoldRange[1]);
            cell.Init(i, MCellChestReward.GIFT_TYPE.GOLD, bonusGold);
        }

        bestRewardState.index = canUnlockSkin ? 1 : 0;
        if (canUnlockSkin)
        {
            bestRewardWheelIcon.index = canGetSkinId;
        }
    }

    public void ChangeCellToSkin(int index)
    {
        var GridList = gridPanel.GetComponentsInChildren<MCellChestReward>();
        GridList[index].Init(index, MCellChestReward.GIFT_TYPE.SKIN, this.canGetSkinId);
    }

    public void UpdateKeyState()
    {
        var keyCount = GameData.Instance.keys;
        // The key count itself is used as the UISwitchChild index of the key group.
        uiKeyGroup.GetComponent<UISwitchChild>().index = keyCount;

        if (keyCount <= 0)
        {
            if (this.hasPlayAd)
            {
                uiKeyGroup.SetActive(false);
                uiBonusGroup.SetActive(false);
                uiFinishCancel.SetActive(true);
            }
            else
            {
                uiKeyGroup.SetActive(false);
                uiBonusGroup.SetActive(true);
                uiBonusGroup.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 10, 1f);
            }
        }
        else
        {
            uiKeyGroup.SetActive(true);
            uiBonusGroup.SetActive(false);
            uiKeyGroup.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 10, 1f);
        }
    }

    public void CloseWindow()
    {
        this.GetComponent<UIPopAnimate>().PopEnd(() =>
        {
            GameManager.instance.ResetGame();
        });
    }

    public void OnChestRewardOpen(int index)
    {
        UpdateKeyState();
        openChestCount++;

        if (!hasGetSkin && canGetSkinId >= 1)
        {
            var rand = UnityEngine.Random.Range(0f, 1f);

            // The chance rises with each opened chest: after the 2nd open it is (1+2)/9 = 1/3, and
            // from the 6th open it is certain. hasGetSkin limits this to one skin per window.
            if (rand < (1 + openChestCount) / 9f || openChestCount >= 6)
            {
                this.hasGetSkin = true;
                // Re-initialises the opened cell as the skin. The gold that MCellChestReward
                // already added for that cell stays with the player.
                ChangeCellToSkin(index);
                UIManager.Instance.CreateWindow<MUnlockSkin>().Init(canGetSkinId);
                GameData.Instance.UnlockSkin(canGetSkinId, true);
            }
        }
        AudioManager.Instance.Play("open_chest", 1f);
    }

    void Update()
    {

    }
}

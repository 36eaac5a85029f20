/*
 * Shows one chest cell in the chest-reward grid. Init stores the cell's index, gift type and
 * amount, redraws the cell and pops it in. A tap spends one GameData key, pays out gold or unlocks
 * a skin, shows the opened look and sends the cell index upward as OnChestRewardOpen to the owning
 * room.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SolrotixUtils;

public class MCellChestReward : MonoBehaviour {

    [Header("===== 引用 =====")]
    public UIFrameIndex bg;
    public UISwitchChild content;
    public UISwitchChild rewardType;

    [Header("===== 奖品图示 =====")]
    public UIAtlasFrame wheelIcon;
    public Text coinText;

    [HideInInspector]
    public int cellIndex;
    /// <summary>
    /// Init does not clear this. A cell that is opened and then re-initialised as a skin keeps its
    /// opened look.
    /// </summary>
    [HideInInspector]
    public bool hasOpened;
    [HideInInspector]
    public int giftCount;
    [HideInInspector]
    public GIFT_TYPE giftType;

    public enum GIFT_TYPE
    {
    	GOLD = 0,
    	SKIN = 1,
    }

    public void Init(int index, GIFT_TYPE type, int count=1)
    {
        this.cellIndex = index;
        this.giftType = type;
        this.giftCount = count;

        this.UpdateCellState();
        this.transform.localScale = new Vector3(0f, 0f, 0f);
        // The entrance is staggered by index: cell 3 starts after 3*0.05+0.05 = 0.2 s.
        this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetDelay((index * 0.05f) + 0.05f).SetEase(Ease.InOutBack);
    }

    public void UpdateCellState()
    {
        SetGiftShow(hasOpened);
        if (giftType == GIFT_TYPE.SKIN) {
            rewardType.index = 1;
            // For skin gifts, giftCount carries the skin id, which is used as the icon index.
            wheelIcon.index = giftCount;
        }
        else {
            rewardType.index = 0;
            coinText.text = giftCount.ToString();
        }
    }

    public void SetGiftShow(bool state)
    {
        this.bg.index = state ? 0 : 1;
        this.content.index = state ? 0 : 1;
    }

    public void OnButtonDown()
    {
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0f), 0.3f, 10, 0.5f)
            .SetEase(Ease.InOutSine);
        // The punch above still plays when the tap is ignored, either because the cell is already
        // open or because no keys remain.
        if (hasOpened || GameData.Instance.keys <= 0) {
            return;
        }
        GameData.Instance.keys--;
        if (giftType == GIFT_TYPE.SKIN) {
            GameData.Instance.UnlockSkin(giftCount, true);
        }
        else {
            GameData.Instance.coins += giftCount;
        }
        hasOpened = true;
        SetGiftShow(true);
        SendMessageUpwards("OnChestRewardOpen", cellIndex);

    }
}

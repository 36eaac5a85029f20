/*
 * Shows one wheel-skin cell in the shop pages. Init stores its index and its selected and unlocked
 * flags, tweens it to full scale and redraws it. A locked cell or one with a negative index shows
 * a default icon with BhvSine disabled. A touch animates the cell and sends its index upward as
 * OnCellShopWheelSelected.
 */
using UnityEngine;
using DG.Tweening;
using SolrotixUtils;

public class MCellShopWheel : MonoBehaviour {

    public UIFrameIndex bgCircle;
    public UIAtlasFrame icon;

    public int cellIndex;

    public bool selected;
    public bool isUnlock =true;

    public void Init(int id, bool select = false, bool unlock = false)
    {
        cellIndex = id;
        selected =select;
        isUnlock = unlock;
        // The delay grows by 0.05 s per index, so id 7 waits 0.4 s.
        this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetDelay((id * 0.05f) + 0.05f).SetEase(Ease.InOutBack);
        UpdateCellState();
    }

    private void UpdateCellState()
    {
        if (cellIndex >= 0 && isUnlock) {
            icon.index = cellIndex;
            bgCircle.index = selected ? 1 : 0;
            // Needs a BhvSine on this object or a child. Only the selected, unlocked cell has it
            // enabled.
            this.GetComponentInChildren<BhvSine>().enabled = selected ? true: false;
        }
        else {
            bgCircle.index = 0;
            icon.frameName = "icons_default";
            this.GetComponentInChildren<BhvSine>().enabled = false;
        }
    }

    public void OnCellTouch()
    {
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0f), 0.3f, 10, 0.5f).SetEase(Ease.InOutSine);
        icon.transform.DOLocalRotate(new Vector3(0f, 360f, 0f), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine);
        SendMessageUpwards("OnCellShopWheelSelected", cellIndex);
        AudioManager.Instance.Play("btn_click", 1f);
    }
}

/*
 * Drives the skin shop popup. It shows the coin count through a rolling number, relabels a
 * category tag as the wheel page changes, and selects or unlocks skins, pushing each choice to the
 * displayed model and the player. Selection only takes effect for unlocked skins. Unlocking saves
 * game data and refreshes the cells a moment later. Closing shrinks the model view and ends the
 * pop animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SolrotixUtils;

public class MPopShopCtrl: MonoBehaviour
{
    [Header("===== Model =====")]
    [SerializeField]
    public GameObject _viewWheel;

    [Header("===== Tag =====")]
    [SerializeField]
    public UIFrameIndex _typeTagSkin;
    [SerializeField]
    public Text _typeTagText;
    
    [Header("===== Tips State =====")]
    public MWheelPanelBuy _buyPanel;
    public MWheelPageCtrl _skinPage;
    
    [Header("===== Gold =====")]
    public UIRollNumber goldRoll;
    [Header("===== Effects =====")]
    public GameObject unlockParticle;
    
    void Start ()
    {
        
        // Start assumes page 0 is shown first, so the buy panel and the tag pulse begin from that
        // page.
        _buyPanel.InitFromPage(0);
        _typeTagSkin.transform.DOPunchScale(new Vector3(0.1f, 0, 0), 0.5f);
        
        OnUpdateGold();
    }

    public void Init()
    {
        OnUpdateGold();
        // Reapplies the saved selection so the cells and the model match stored data when the shop
        // opens.
        OnCellShopWheelSelected(GameData.Instance.selectSkin);
    }

    private void OnUpdateGold()
    {
        // Only the target is set; the roll component animates toward it.
        goldRoll.targetValue = GameData.Instance.coins;
    }

    private void OnCellShopWheelSelected(int index)
    {
        // A locked index is not selected, but the cells are still refreshed and the click sound
        // still plays.
        if (GameData.Instance.IsSkinUnlock(index))
        {
            GameData.Instance.selectSkin = index;
            StaticModelManager.Instance.SetViewSkin(index);
            GameManager.instance.UpdatePlayerSkin();
        }

        _skinPage.RefreshCells();
        
        AudioManager.Instance.Play("btn_click");
    }
    
    private void OnCellShopWheelUnlock(int index)
    {
        
        // For an index that is already unlocked, nothing changes except the purchase sound below.
        if (!GameData.Instance.IsSkinUnlock(index))
        {
            var tran = _skinPage.GetCurrentCell(index);
            unlockParticle.transform.position = tran.position;
            // Pins the particle to the cell's transform so the effect stays on that cell.
            unlockParticle.GetComponent<BhvPin>().Pin(tran);
            unlockParticle.GetComponent<ParticleSystem>().Play();
            GameData.Instance.UnlockSkin(index, true);
            StaticModelManager.Instance.SetViewSkin(index);
            GameManager.instance.UpdatePlayerSkin();
            GameData.Instance.SaveGameData();
            
            // Invoked by method name, so renaming WaitRefreshCell silently stops the delayed
            // refresh.
            Invoke("WaitRefreshCell", 0.2f);
            
        }
        
        AudioManager.Instance.Play("buy_skin");
    }

    private void WaitRefreshCell()
    {
        _skinPage.RefreshCells();
    }

    public void OnButtonDown(string type)
    {
        // Any type other than close is ignored.
        if (type == "close")
        {
            _viewWheel.transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.InOutBack);
            AudioManager.Instance.Play("btn_click");
            this.GetComponent<UIPopAnimate>().PopEnd();
        }
    }

    private void OnWheelPageChange(int page)
    {
        // Each page uses the frame index equal to its number, and pages 3 to 5 reuse the labels of
        // pages 0 to 2. A page outside 0 to 5 keeps the previous tag, but it still reinitialises
        // the buy panel and pulses the tag.
        switch (page)
        {
            case 0:
                _typeTagSkin.index = 0;
                _typeTagText.text = Honeti.I18N.instance.getValue("^normal");
                break;
            case 1:
                _typeTagSkin.index = 1;
                _typeTagText.text = Honeti.I18N.instance.getValue("^special");
                break;
            case 2:
                _typeTagSkin.index = 2;
                _typeTagText.text = Honeti.I18N.instance.getValue("^legend");
                break;
            case 3:
                _typeTagSkin.index = 3;
                _typeTagText.text = Honeti.I18N.instance.getValue("^normal");
                break;
            case 4:
                _typeTagSkin.index = 4;
                _typeTagText.text = Honeti.I18N.instance.getValue("^special");
                break;
            case 5:
                _typeTagSkin.index = 5;
                _typeTagText.text = Honeti.I18N.instance.getValue("^legend");
                break;
        }
        
        _buyPanel.InitFromPage(page);
        _typeTagSkin.transform.DOPunchScale(new Vector3(0.1f, 0, 0), 0.5f);
    }
    
    void Update () {
    }
}

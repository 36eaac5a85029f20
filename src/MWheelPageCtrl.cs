/*
 * Builds and refreshes the paged wheel-skin shop. Awake subscribes to the UIPageView page event,
 * creates extra page panels under _pageContent, and calls RefreshCells. RefreshCells walks every
 * MCellShopWheel in hierarchy order, gives each its position as its skin id and marks the selected
 * and unlocked ones. Start scrolls to the page holding the selected skin, and page changes are
 * forwarded upward as OnWheelPageChange.
 */
using UnityEngine;

public class MWheelPageCtrl : MonoBehaviour {

	#region Constants
	#endregion

	#region Properties
	#endregion

	#region Inspector
	[SerializeField] public GameObject _pageContent;
	[SerializeField] public GameObject _pagePanel;
    [SerializeField] public GameObject _pagePanelGrid;
    #endregion

    #region Methods
    private void Init()
    {
        var maxCellCount = GameConfig.SKIN_MAX;
        var cellCount = 8;
        var listPageCount = Mathf.CeilToInt(maxCellCount / cellCount);
        var needInitCount = listPageCount - _pageContent.transform.childCount;
        for (int i = 0; i < needInitCount; ++ i) {
            var page = Object.Instantiate(_pagePanel);
            page.transform.SetParent(_pageContent.transform, false);
        }
        RefreshCells();
    }

    private void Start() {
        // There are eight cells per page, so skin 11 lands on page 1.
        var pageIndex = Mathf.CeilToInt(GameData.Instance.selectSkin / 8);
        this.GetComponent<UIPageView>().PageTo(pageIndex, true);
    }

    public void UnlockWheel(int id) {
        RefreshCells();
    }

    public Transform GetCurrentCell(int id) {
        var list = _pageContent.transform.GetComponentsInChildren<MCellShopWheel>();
        // Returns null when id is past the last cell.
        if (id < list.Length)
            return list[id].transform;
        else
            return null;
    }

    public void RefreshCells() {
        var currentCell = GameData.Instance.selectSkin;
        var list = _pageContent.transform.GetComponentsInChildren<MCellShopWheel>();
        for (int i = 0; i < list.Length; i++)
        {
            var cell = list[i];
            cell.Init(i, i == currentCell, GameData.Instance.IsSkinUnlock(i));
        }
    }

    void Awake()
    {
        this.GetComponent<UIPageView>().OnPageChanged += OnChangePage;
        Init();
    }


    public void OnChangePage(int index)
    {
        this.SendMessageUpwards("OnWheelPageChange", index);
    }

    void Update()
    {
    }
    #endregion
}

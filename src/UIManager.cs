/*
 * Keeps a list of window prefabs in a ScriptableObject. A scene-wide UIManager instantiates the
 * first prefab that carries a requested component and places it under its own transform.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "UIPreafbData", menuName = "WheelRush/UIPreafbData", order = 0)]
public class UIPreafbData : ScriptableObject
{
    [SerializeField]
    public GameObject[] UIPerfabArr;
}


public class UIManager : MonoBehaviour {

    public enum UI_TYPE
    {
        MUIGame,
        MGameFail,
        MGameFinish,
        MGameGold,
        MChestRoom,
        MUnlockSkin,
        MHomeCtrl,
        MPopSetting,
        MPopShop,
        
    }
    
    public static UIManager Instance;

    [Header("===== 游戏UI预制 =====")]
    public UIPreafbData _myUIPrefabsWindow;
    
    
    void Awake () {
        // If several managers exist, the one whose Awake runs last becomes the instance.
        Instance = this;
    }

    public T CreateWindow<T>()
    {
        // Scans in array order, so when two prefabs carry T the earlier one is used. When nothing
        // matches, it returns default, which is null for reference types.
        foreach (var item in  _myUIPrefabsWindow.UIPerfabArr)
        {
            //获得该LIST里找到的预制体
            var window = item.GetComponent<T>();
            // The cast to UnityEngine.Object makes Unity's overloaded equality treat a missing
            // component as null.
            if ((window as Object) != null)
            {
                //临时对象的实例化
                var wnd = Instantiate(item);
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position.
                wnd.transform.SetParent(transform, false);
                wnd.gameObject.SetActive(true);
                return wnd.GetComponent<T>();
            }
        }

        return default(T);
    }
}

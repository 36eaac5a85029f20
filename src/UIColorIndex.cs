/*
 * Tints the Image on the same GameObject with one colour from `colors`, picked by a clamped index.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("UI/Behavior/ColorIndex")]
public class UIColorIndex : MonoBehaviour
{
    public Color[] colors;

    #region 动态属性
    [SerializeField]
    private int _index;
    public int index
    {
        get { return _index; }
        set
        {
            // The upper clamp runs first, so with four colours 7 becomes 3; with an empty array
            // the index ends at 0.
            if (value > colors.Length - 1) value = colors.Length - 1;
            if (value < 0) value = 0;
            UpdateFromIndex(value);
            _index = value;
        }
    }

    #endregion


    private void UpdateFromIndex(int value)
    {
        var image = GetComponent<Image>();
        image.color = colors[value];
    }
}

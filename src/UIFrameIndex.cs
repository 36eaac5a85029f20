/*
 * Swaps the Image on the same GameObject to one sprite from `sprites`, picked by a clamped index,
 * and resizes the Image to that sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("UI/Behavior/FrameIndex")]
public class UIFrameIndex : MonoBehaviour
{
    public Sprite[] sprites;

    private bool afterAwake;

    [SerializeField]
    private int _index;
    public int index
    {
        get { return _index; }
        set
        {
            if (value > sprites.Length - 1) value = sprites.Length - 1;
            if (value < 0) value = 0;
            UpdateFromIndex(value);
            _index = value;
        }
    }

    void Awake()
    {
        afterAwake = true;
    }

    private void UpdateFromIndex(int value)
    {
        var image = GetComponent<Image>();
        // Null entries and any set before Awake leave the Image untouched, although `_index` is
        // still stored.
        if (sprites[value] && afterAwake)
        {
            image.sprite = sprites[value];
            image.SetNativeSize();
        }
    }
}

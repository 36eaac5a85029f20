/*
 * Shows a sprite from a SpriteAtlas on the Image of the same GameObject, chosen either directly by
 * frame name or by an integer index. Setting `index` clamps it to 0..indexMax, replaces each "*"
 * in the template with the number, and assigns the result to `frameName`. The `frameName` setter
 * looks the sprite up in the atlas and falls back to `defaultSprite` when none matches. Native
 * size is applied only to atlas sprites found after Awake.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("UI/Behavior/AtlasFrame")]
public class UIAtlasFrame : MonoBehaviour
{
    public UnityEngine.U2D.SpriteAtlas atlas;

    public UnityEngine.Sprite defaultSprite;

    [HideInInspector]
    [Tooltip("索引模式，启用后可以使用模板名称字符来设置 index")]
    public bool indexMode;
    [Tooltip("icon_*  可以获取 icon_1, icon_3 的帧图名和 index")]
    public string atlasNameTemplate = "*";
    private bool afterAwake;
    [HideInInspector]
    //动态属性
    private int _index;
    [HideInInspector]
    public int indexMax = 99999;
    [HideInInspector]
    public int index
    {
        get { return _index; }
        set
        {
            // Out-of-range values are clamped rather than rejected, e.g. -3 becomes 0 and 100000
            // becomes 99999.
            if (value < 0) value = 0;
            if (value > indexMax) value = indexMax;
            _index = value;
            frameName = GetNameFromTemplate(value);
            _index = value;
        }
    }

    [HideInInspector]
    private string _frameName = "";
    [HideInInspector]
    public string frameName
    {
        get { return _frameName; }
        set
        {
            ResetImageSprite(value);
            _frameName = value;
        }
    }

    void Awake()
    {
        afterAwake = true;
    }

    private string ResetImageSprite(string name)
    {
        var frame = atlas.GetSprite(name);
        // When the atlas has no sprite of this name, the default sprite is shown without resizing,
        // and the method returns early.
        if (!frame && defaultSprite)
        {
            frame = defaultSprite;
            _index = 0;
            GetComponent<Image>().sprite = frame;
            return frame.name;
        }
        GetComponent<Image>().sprite = frame;
        // Before Awake has run, the sprite is assigned but the Image keeps its current size.
        if (frame && afterAwake)
        {
            GetComponent<Image>().SetNativeSize();
        }
        return frame ? frame.name : null;
    }

    private string GetNameFromTemplate(int index)
    {
        // Every "*" is replaced, so "icon_*" with index 3 gives "icon_3".
        return atlasNameTemplate.Replace("*", index.ToString());
    }
}

/*
 * A scene singleton holding the wheel's ModelTextureChange, found in Start. SetViewSkin resets the
 * wheel parent's scale, punches it by 0.1 over 0.5 s and sets the texture index; it does nothing
 * if no component was found.
 */
using DG.Tweening;
using UnityEngine;

public class StaticModelManager : MonoBehaviour
{
    private ModelTextureChange skinTexture;

    public static StaticModelManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        skinTexture = transform.Find("wheel").GetComponentInChildren<ModelTextureChange>();
    }

    public void SetViewSkin(int index)
    {
        if (skinTexture)
        {
            var parent = skinTexture.gameObject.transform.parent;
            parent.transform.localScale = new Vector3(1f, 1f, 1f);
            parent.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
            skinTexture.index = index;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/*
 * Scrolls the main texture offset by uvSpeed per second without bound; using .material gives this
 * renderer its own material copy.
 */
using UnityEngine;

/// <summary>
/// 贴图UV偏移无极循环
/// </summary>
public class UVLooper : MonoBehaviour
{
    public Vector2 uvSpeed = new Vector2(0, 0);
    public bool runInEditor;

    void Update()
    {
        GetComponent<Renderer>().material.mainTextureOffset += uvSpeed * Time.deltaTime;
    }
}

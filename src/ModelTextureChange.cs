/*
 * Applies one texture from an array to this object's renderer, chosen by index. The index setter
 * clamps to the array range and applies the texture right away, while writing _index directly
 * leaves the renderer unchanged until ChangeTexture runs.
 */
using UnityEngine;

public class ModelTextureChange : MonoBehaviour
{
    public Texture[] textures;
    [SerializeField]
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            // Example: with 3 textures, setting 5 stores 2 and setting -1 stores 0.
            value = Mathf.Clamp(value, 0, textures.Length - 1);
            this._index = value;
            this.ChangeTexture();
        }
    }
    [SerializeField]
    private int _index = 0;

    public void ChangeTexture()
    {
        if(this.textures == null || this.textures.Length == 0)
        {
            return;
        }
        Renderer renderer = this.GetComponent<Renderer>();
        if (!renderer)
        {
            return;
        }

        Texture texture = this.textures[this._index];
        if (!texture)
        {
            return;
        }
        // sharedMaterial is the material asset used by the renderer, so every renderer sharing it
        // shows the new texture.
        renderer.sharedMaterial.mainTexture = texture;
    }
}

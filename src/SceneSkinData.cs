using System;
using UnityEngine;

/// <summary>
/// Scene skin asset: per skin the floor colour, the sky tint and the sky exposure.
/// </summary>
public class SceneSkinData : ScriptableObject
{
    [Serializable]
    public class Skin
    {
        public Color floorColor = Color.white;
        public Color skyTintColor = Color.white;
        public float skyExposure = 1f;
    }

    public Skin[] skins = new Skin[0];
}

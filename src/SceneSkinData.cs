// The game's scene skin asset: per skin the floor colour, the sky tint and the sky exposure.
using System;
using UnityEngine;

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

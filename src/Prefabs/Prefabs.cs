// The game's prefabs and data assets, which the engine would load from asset files that are not in
// the repository, built in code in their plainest working form: boxes for models, and blank
// textures, sprites and materials named for what they stand for. A prefab is an ordinary object
// kept under an inactive holder, so it never runs itself; Instantiate copies it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static GameObject holder;
    static readonly Dictionary<string, object> built = new Dictionary<string, object>();

    /// <summary>The inactive holder of every prefab; a new one (and new assets) after a reset.</summary>
    static Transform Holder
    {
        get
        {
            if (!holder)
            {
                built.Clear();
                holder = new GameObject("Prefabs");
                holder.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(holder);
            }
            return holder.transform;
        }
    }

    /// <summary>The asset of that key, built on first use.</summary>
    static T Get<T>(string key, Func<T> build) where T : class
    {
        var h = Holder;
        object value;
        if (!built.TryGetValue(key, out value))
        {
            value = build();
            built[key] = value;
        }
        return (T)value;
    }

    /// <summary>A new object under parent, or a new prefab root under the holder.</summary>
    static GameObject Node(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent ? parent : Holder, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static Material Mat(string name, Color color)
    {
        return Get(name, () => new Material(name) { color = color });
    }

    /// <summary>A cube model scaled to size: a renderer with the material and a box collider.</summary>
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, Material material, string tag = "Untagged", bool trigger = false)
    {
        var go = Node(name, parent);
        go.tag = tag;
        go.transform.localPosition = position;
        go.transform.localScale = size;
        Add<MeshRenderer>(go).sharedMaterial = material;
        Add<BoxCollider>(go).isTrigger = trigger;
        return go;
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        return Add<ParticleSystem>(Node(name, parent));
    }

    static Texture Tex(string name)
    {
        return Get("tex:" + name, () => new Texture2D(64, 64) { name = name });
    }

    static Sprite Icon(string name)
    {
        return Get("sprite:" + name, () => new Sprite(name));
    }
}

// Stand-in for the Unity engine's rendering parts: Renderer, Material, Texture, Sprite, SpriteAtlas,
// RenderSettings, Camera, Canvas, RectTransformUtility, TextMesh and ParticleSystem. They keep
// their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, where unset renderer properties go to the engine, every member here is plain
    /// state: `enabled` and the material are only stored.
    /// </summary>
    public class Renderer : Component
    {
        [NonSerialized] private bool ownsMaterial;
        private Material m_Material;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                ownsMaterial = false;
            }
        }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial && m_Material != null)
                {
                    m_Material = new Material(m_Material);
                    m_Material.name += " (Instance)";
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Material()
        {
            colors["_Color"] = Color.white;
        }

        public Material(string name) : this()
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Unlike Unity, which sets the named float on the material's shader, this stub ignores the
        /// value, and no getter can read it back.
        /// </summary>
        public void SetFloat(string propertyName, float value)
        {
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored here; Unity creates a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>A blank sprite of the given name and size (the stand-in for an imported one).</summary>
        public Sprite(string name, float width = 100f, float height = 100f)
        {
            this.name = name;
            rect = new Rect(0f, 0f, width, height);
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is fixed at 60 and cannot be set, unlike Unity, where 60 is only the
        /// default.
        /// </summary>
        public float fieldOfView { get; } = 60f;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.All())
                {
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Perspective projection onto the screen in pixels; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Screen.width * 0.5f + local.x * k / local.z, Screen.height * 0.5f + local.y * k / local.z, local.z);
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Unlike Unity, where the canvas camera can be set, this one has no setter and is always
        /// null.
        /// </summary>
        public Camera worldCamera { get; }
    }

    public static class RectTransformUtility
    {
        /// <summary>On a screen-space overlay canvas a screen point is its own world point.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>
        /// The withChildren argument is ignored: children are always started, and Stop always stops
        /// them, unlike Unity.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            SetPlaying(true);
        }

        public void Stop()
        {
            SetPlaying(false);
        }

        void SetPlaying(bool value)
        {
            playing = value;
            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.playing = value;
            }
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>The sprites packed in this atlas (filled by whoever builds it).</summary>
        public Sprite[] sprites = new Sprite[0];

        public Sprite GetSprite(string name)
        {
            foreach (var s in sprites)
            {
                if (s != null && s.name == name)
                {
                    return s;
                }
            }
            return null;
        }
    }
}

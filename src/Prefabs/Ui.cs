// The UI parts that the window prefabs are made of (the engine's UI prefabs are not in the
// repository): rect objects, texts, blank images, buttons whose persistent calls carry the strings
// the scripts test, and the window frame every window shares.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>Every window that UIManager.CreateWindow can open.</summary>
    public static UIPreafbData UIPrefabs
    {
        get
        {
            return Get("UIPrefabs", () =>
            {
                var data = ScriptableObject.CreateInstance<UIPreafbData>();
                data.UIPerfabArr = new[]
                {
                    HomeWindow, GameWindow, FailWindow, FinishWindow, GoldWindow, ChestWindow,
                    UnlockSkinWindow, ShopWindow, SettingWindow, MapEditorWindow,
                };
                return data;
            });
        }
    }

    /// <summary>A new object with a RectTransform under parent (or the holder).</summary>
    static GameObject Ui(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        var go = Node(name, parent, x, y);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
    {
        var label = Ui(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, Transform parent, float x = 0f, float y = 0f)
    {
        var image = Ui(name, parent, x, y).AddComponent<Image>();
        image.sprite = Icon(name);
        return image;
    }

    /// <summary>A button calling target's method with the argument (none when null).</summary>
    static Button Btn(string name, Transform parent, Object target, string method, object argument = null, float x = 0f, float y = 0f)
    {
        var button = Img(name, parent, x, y).gameObject.AddComponent<Button>();
        if (argument == null)
        {
            button.onClick.AddPersistentListener(target, method);
        }
        else
        {
            button.onClick.AddPersistentListener(target, method, argument);
        }
        return button;
    }

    /// <summary>Sets a field, private [SerializeField] ones too, as the engine's serialized prefab data would.</summary>
    static void Set(object target, string field, object value)
    {
        var info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (info == null)
        {
            throw new System.ArgumentException(target.GetType().Name + " has no field " + field);
        }
        info.SetValue(target, value);
    }

    /// <summary>A window root with its controller T and the UIPopAnimate frame (dark image, content).</summary>
    static T Window<T>(string name, out Transform content) where T : Component
    {
        var root = Ui(name);
        var pop = root.AddComponent<UIPopAnimate>();
        pop.darkImage = Img("Dark", root.transform);
        pop.darkImage.color = new Color(0f, 0f, 0f, 0.6f);
        pop.content = Ui("Content", root.transform);
        pop.isAutoEndAnimate = false;
        content = pop.content.transform;
        foreach (var part in new[] { root, pop.darkImage.gameObject, pop.content })
        {
            ((RectTransform)part.transform).sizeDelta = new Vector2(1080f, 1920f);
        }
        return root.AddComponent<T>();
    }
}

// The windows of a run, as the engine would load them from prefab files that are not in the
// repository: home, in-game, fail and finish, with the fields and button calls their controllers
// expect. Positions are pixels from the centre of the 1080x1920 screen; art is blank sprites.
using AlneNo.Ads;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>MHomeCtrl: level, coins, keys, title or boss effect, the home buttons, a banner.</summary>
    public static GameObject HomeWindow
    {
        get
        {
            return Get("HomeWindow", () =>
            {
                Transform content;
                var home = Window<MHomeCtrl>("HomeWindow", out content);
                home.titlePic = Img("title", content, 0f, 560f).gameObject;
                home.bossEffect = Img("bossEffect", content, 0f, 560f).gameObject;
                home.bossEffect.SetActive(false);
                home.levelText = LevelBadge("levelText", content, 0f, 300f);
                home.keyGroup = KeyGroup("keys", content, -340f, 860f);
                home.goldRoll = Roll("gold", content, 380f, 860f);
                Btn("start", content, home, "OnButtonDown", "start", 0f, -300f);
                string[] small = { "shop", "setting", "editor", "rank", "level", "share" };
                for (int i = 0; i < small.Length; i++)
                {
                    Btn(small[i], content, home, "OnButtonDown", small[i], -450f + i * 180f, -600f);
                }
                Ui("Banner", home.transform, 0f, -880f).AddComponent<AdBannerCtrl>();
                return home.gameObject;
            });
        }
    }

    /// <summary>MGameUICtrl: progress bar between the level numbers, keys, collected cubes and point popups.</summary>
    public static GameObject GameWindow
    {
        get
        {
            return Get("GameWindow", () =>
            {
                Transform content;
                var game = Window<MGameUICtrl>("GameWindow", out content);
                // The popups move to the cube counter's local position, so the pool sits at the content's origin.
                var pool = Ui("TextPool", content).AddComponent<BhvEasyPool>();
                pool.cloneObject = Label("point", pool.transform).gameObject;
                pool.cloneObject.SetActive(false);
                Set(game, "textPool", pool);
                Set(game, "rollBar", Bar("progressBar", content, 0f, 820f));
                Set(game, "nowLevelText", LevelBadge("nowLevel", content, -420f, 820f));
                Set(game, "nextLevelText", LevelBadge("nextLevel", content, 420f, 820f));
                Set(game, "progressText", Label("progress", content, "0%", 0f, 740f));
                game.keyGroups = KeyGroup("keys", content, 0f, 640f);
                Set(game, "collectRollNumber", Roll("cubes", content, 0f, 540f));
                Set(game, "getKeyEffect", Particles("keyEffect", content));
                return game.gameObject;
            });
        }
    }

    /// <summary>MGameFail: the reason typed out, the retry button, a full-screen ad on opening.</summary>
    public static GameObject FailWindow
    {
        get
        {
            return Get("FailWindow", () =>
            {
                Transform content;
                var fail = Window<MGameFail>("FailWindow", out content);
                fail.gameObject.AddComponent<FullScreenAdCtrl>();
                fail.textType = Label("reason", content, "", 0f, 200f).gameObject.AddComponent<UITextType>();
                Btn("retry", content, fail, "OnButtonDown", "retry", 0f, -400f);
                return fail.gameObject;
            });
        }
    }

    /// <summary>MGameFinish: cubes fly from the cube into the gift bar; then gift, chest or cancel.</summary>
    public static GameObject FinishWindow
    {
        get
        {
            return Get("FinishWindow", () =>
            {
                Transform content;
                var finish = Window<MGameFinish>("FinishWindow", out content);
                finish.uiKeyGroup = KeyGroup("keys", content, 0f, 700f).gameObject;
                finish.uiKeyGetParticles = Particles("keyParticles", content);
                finish.gift = Img("gift", content, 0f, 350f).gameObject;
                finish.target = Ui("target", finish.gift.transform);
                finish.giftSlider = Bar("giftBar", content, 0f, 150f);
                finish.giftSliderText = Label("giftProgress", content, "", 0f, 80f).gameObject;
                finish.cube = Img("cube", content, 0f, -150f).gameObject;
                // The template of the flying cubes: its copies join its parent and start at the cube.
                finish.sourceCoin = Img("coin", content, 0f, -150f).gameObject;
                finish.sourceCoin.SetActive(false);
                finish.cubeRollText = Roll("cubes", content, 0f, -280f);
                finish.btnOpenGift = Btn("gift", content, finish, "OnButtonDown", "gift", 0f, -600f).gameObject;
                finish.btnOpenChest = Btn("chest", content, finish, "OnButtonDown", "chest", 0f, -600f).gameObject;
                finish.btnCancel = Btn("cancel", content, finish, "OnButtonDown", "cancel", 0f, -600f).gameObject;
                return finish.gameObject;
            });
        }
    }

    /// <summary>
    /// A level number with its normal/boss look: a SELECT_ONE switch over the "normal" and "boss"
    /// badges. The Text sits on the switch's own object, not under a badge, so it stays shown
    /// whichever badge is selected and GetComponentInParent always finds the switch.
    /// </summary>
    static Text LevelBadge(string name, Transform parent, float x, float y)
    {
        var label = Label(name, parent, "1", x, y);
        label.gameObject.AddComponent<UISwitchChild>();
        Img("normal", label.transform);
        Img("boss", label.transform).gameObject.SetActive(false);
        return label;
    }

    /// <summary>Three key slots showing as many full keys as the index (empty and full frames).</summary>
    static UISwitchChild KeyGroup(string name, Transform parent, float x, float y)
    {
        var group = Ui(name, parent, x, y).AddComponent<UISwitchChild>();
        group.mode = UISwitchChild.MODE.DISPLAY_COUNT;
        group.action = UISwitchChild.ACTION.FRAME_INDEX;
        for (int i = 0; i < 3; i++)
        {
            var key = Img("key" + (i + 1), group.transform, (i - 1) * 90f, 0f);
            key.sprite = Icon("key_empty");
            key.gameObject.AddComponent<UIFrameIndex>().sprites = new[] { Icon("key_empty"), Icon("key_full") };
        }
        return group;
    }

    /// <summary>A 0..1 slider with its fill, moved smoothly by a UIRollCustom.</summary>
    static UIRollCustom Bar(string name, Transform parent, float x, float y)
    {
        var go = Img(name, parent, x, y).gameObject;
        ((RectTransform)go.transform).sizeDelta = new Vector2(600f, 40f);
        var slider = go.AddComponent<Slider>();
        slider.fillRect = Img("fill", go.transform).rectTransform;
        var roll = go.AddComponent<UIRollCustom>();
        roll.compType = UIRollCustom.ComponentType.Slider;
        return roll;
    }
}

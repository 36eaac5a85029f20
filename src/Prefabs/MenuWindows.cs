// The menu windows' prefabs (gold gift, chest room, unlocked skin, shop, settings, map editor) and the
// wheel icon atlas, which the engine would load from asset files that are not in the repository.
using AlneNo.Ads;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>The commands MPopMapEditor.OnButtonDown appends and MapGeneratorOld reads.</summary>
    static readonly string[] EditorCommands = { "S", "L", "R", "E", "U", "J", "JJ", "*", "1", "2", "4", "8", "SEED" };

    /// <summary>Every tag MapGeneratorOld's extra-command parsing reads (aliases included).</summary>
    static readonly string[] EditorTags =
    {
        "keep", "default", "@", "unit", "ramp", "jump", "bridge", "move", "ball", "room", "hole", "narrow",
        "stone", "glass", "danger", "3x3", "3x5", "5x5", "12x5", "empty", "mid", "middle", "left", "right",
        "curve", "crowd", "full", "100%", "half", "50%", "less", "25%", "override",
    };

    static readonly string[] EditorMainButtons =
    {
        "panel", "hide_panel", "back_edit", "no_save", "copy_board", "jump_level", "read_level", "generate", "close",
    };

    /// <summary>The 48 wheel icons ("icons_0" to "icons_47") and "icons_default".</summary>
    public static SpriteAtlas WheelAtlas
    {
        get
        {
            return Get("WheelAtlas", () =>
            {
                // The array has one slot more than SKIN_MAX, so indexes 0 to SKIN_MAX-1 hold the
                // numbered icons and the last slot holds the default; with the 48 icons, slots 0
                // to 47 get "icons_0" to "icons_47" and slot 48 gets "icons_default".
                var sprites = new Sprite[GameConfig.SKIN_MAX + 1];
                for (int i = 0; i < GameConfig.SKIN_MAX; i++)
                {
                    sprites[i] = Icon("icons_" + i);
                }
                sprites[GameConfig.SKIN_MAX] = Icon("icons_default");
                // The atlas is given the same name as the key passed to Get, and AtlasIcon below
                // reads this property for every wheel icon it builds.
                return new SpriteAtlas { name = "WheelAtlas", sprites = sprites };
            });
        }
    }

    public static GameObject GoldWindow
    {
        get
        {
            return Get("GoldWindow", () =>
            {
                Transform content;
                // Window gives back the controller and, through content, the transform that every
                // child of this window hangs from.
                var gold = Window<MGetGold>("GoldWindow", out content);
                gold.videoAdCtrl = Add<RewardVideoAdCtrl>(gold.gameObject);
                gold.goldRoll = Roll("Gold", content, 0, 200);
                gold.dropGoldParticles = Particles("GoldParticles", content);
                gold.btnPlayAd = Btn("ad", content, gold, "OnButtonDown", "ad", 0, -200).gameObject;
                // The cancel button's label changes, so a UISwitchChild sits on the button itself;
                // btnPlayCancel below is therefore the same object as the button.
                var cancel = Btn("cancel", content, gold, "OnButtonDown", "cancel", 0, -400);
                var state = Add<UISwitchChild>(cancel.gameObject);
                // NoThanks is created before Collect, so it is the switch's first child; Collect
                // starts hidden, so "No, thanks" is what shows at first.
                Label("NoThanks", cancel.transform, "No, thanks");
                Label("Collect", cancel.transform, "Collect").gameObject.SetActive(false);
                gold.btnPlayCancel = state.gameObject;
                return gold.gameObject;
            });
        }
    }

    public static GameObject ChestWindow
    {
        get
        {
            return Get("ChestWindow", () =>
            {
                Transform content;
                var room = Window<MChestRoom>("ChestWindow", out content);
                room.rewardVideo = Add<RewardVideoAdCtrl>(room.gameObject);

                // The best-reward switch has BestGold as its first child and BestSkin, hidden at
                // first, as its second, so the gold picture shows until the switch is changed.
                var best = Ui("BestReward", content, 0, 650);
                room.bestRewardState = Add<UISwitchChild>(best);
                Img("BestGold", best.transform);
                var bestSkin = Ui("BestSkin", best.transform);
                bestSkin.SetActive(false);
                room.bestRewardWheelIcon = AtlasIcon("BestWheel", bestSkin.transform);

                room.gridPanel = Ui("Grid", content, 0, 0);
                ChestCell(room.gridPanel.transform);

                var keys = Ui("KeyGroup", content, 0, -550);
                var keyState = Add<UISwitchChild>(keys);
                // This key row uses DISPLAY_COUNT like KeyGroup in the play windows, but it sets
                // no action, so the switch keeps its default action.
                keyState.mode = UISwitchChild.MODE.DISPLAY_COUNT;
                for (int i = 0; i < 3; i++)
                {
                    // The three keys sit 120 apart around the centre: x = -120, 0 and 120.
                    Img("Key", keys.transform, (i - 1) * 120, 0);
                }
                room.uiKeyGroup = keys;

                // BonusGroup and FinishGroup share KeyGroup's place at y -550 and both start
                // hidden, so only the keys show when the window first opens.
                room.uiBonusGroup = Ui("BonusGroup", content, 0, -550);
                Label("BonusText", room.uiBonusGroup.transform, "Watch a video for 3 keys", 0, 100);
                Btn("ad", room.uiBonusGroup.transform, room, "OnButtonDown", "ad", 0, 0);
                Btn("cancel", room.uiBonusGroup.transform, room, "OnButtonDown", "cancel", 0, -150);
                room.uiBonusGroup.SetActive(false);

                room.uiFinishCancel = Ui("FinishGroup", content, 0, -550);
                Btn("cancel", room.uiFinishCancel.transform, room, "OnButtonDown", "cancel");
                room.uiFinishCancel.SetActive(false);
                return room.gameObject;
            });
        }
    }

    /// <summary>The one chest cell that MChestRoom copies to nine: bg frames (opened, closed), content
    /// (0 the reward, 1 the closed chest) with the reward type (0 gold, 1 wheel), and its button.</summary>
    static void ChestCell(Transform grid)
    {
        // The cell's two switches depend on the order their children are created in.
        var root = Ui("Cell", grid);
        var cell = Add<MCellChestReward>(root);
        cell.bg = Frames("Bg", root.transform, 2);
        var contentObject = Ui("Content", root.transform);
        cell.content = Add<UISwitchChild>(contentObject);
        // Reward is created before Chest, so in the content switch Reward is child 0 and the
        // closed chest is child 1; Reward starts hidden, so the closed chest shows.
        var reward = Ui("Reward", contentObject.transform);
        reward.SetActive(false);
        Img("Chest", contentObject.transform);
        cell.rewardType = Add<UISwitchChild>(reward);
        // Coin is created before Wheel, so rewardType shows gold as child 0 and the wheel as child
        // 1; the hidden Wheel holds the atlas icon.
        var coin = Img("Coin", reward.transform);
        cell.coinText = Label("CoinText", coin.transform, "", 0, -60);
        var wheel = Ui("Wheel", reward.transform);
        wheel.SetActive(false);
        cell.wheelIcon = AtlasIcon("WheelIcon", wheel.transform);
        // The chest button passes no argument to the cell's OnButtonDown.
        Btn("chest", root.transform, cell, "OnButtonDown");
    }

    public static GameObject UnlockSkinWindow
    {
        get
        {
            return Get("UnlockSkinWindow", () =>
            {
                Transform content;
                var unlock = Window<MUnlockSkin>("UnlockSkinWindow", out content);
                Label("Title", content, "New skin!", 0, 500);
                unlock.modelViewer = Img("ModelView", content, 0, 100).gameObject;
                Btn("ok", content, unlock, "OnButtonDown", "ok", 0, -400);
                return unlock.gameObject;
            });
        }
    }

    public static GameObject ShopWindow
    {
        get
        {
            return Get("ShopWindow", () =>
            {
                Transform content;
                var shop = Window<MPopShopCtrl>("ShopWindow", out content);
                shop._viewWheel = Img("WheelView", content, 0, 500).gameObject;
                // TypeTag has six frames, TypeTag_0 to TypeTag_5, and its text is a child of the
                // tag image.
                shop._typeTagSkin = Frames("TypeTag", content, 6, 0, 250);
                shop._typeTagText = Label("TypeTagText", shop._typeTagSkin.transform, "");
                shop.goldRoll = Roll("Gold", content, 350, 850);

                // UIPageView and MWheelPageCtrl sit on the same PageView object and share
                // PageContent as the parent of the pages.
                var pageView = Ui("PageView", content, 0, -150);
                var pageContent = Ui("PageContent", pageView.transform);
                var view = Add<UIPageView>(pageView);
                view.content = pageContent.transform;
                var pages = Add<MWheelPageCtrl>(pageView);
                pages._pageContent = pageContent;
                // The page template comes from ShopPage with no parent given.
                pages._pagePanel = ShopPage();
                // GetChild(0) depends on Grid being the first child that ShopPage creates under
                // Page; if anything is added before Grid, this field would point to the wrong
                // object.
                pages._pagePanelGrid = pages._pagePanel.transform.GetChild(0).gameObject;
                shop._skinPage = pages;

                shop._buyPanel = BuyPanel(content);

                var particle = Particles("UnlockParticle", content);
                Add<BhvPin>(particle.gameObject);
                shop.unlockParticle = particle.gameObject;

                Btn("close", content, shop, "OnButtonDown", "close", -450, 850);
                return shop.gameObject;
            });
        }
    }

    /// <summary>A page of the shop: a grid of eight wheel cells (frame circle, atlas icon with a
    /// BhvSine, a button "skin" calling the cell).</summary>
    static GameObject ShopPage()
    {
        var page = Ui("Page");
        var grid = Ui("Grid", page.transform);
        for (int i = 0; i < 8; i++)
        {
            // The eight cells form a 4x2 grid: i % 4 gives x -360, -120, 120 and 360, and i < 4
            // puts the first four at y 130 and the rest at y -130.
            var root = Ui("Cell", grid.transform, (i % 4 - 1.5f) * 240, (i < 4 ? 1 : -1) * 130);
            var cell = Add<MCellShopWheel>(root);
            cell.bgCircle = Frames("Circle", root.transform, 2);
            cell.icon = AtlasIcon("Icon", root.transform);
            // The bob is vertical with a period of 1 and starts disabled, so the icons stay still
            // until something turns the BhvSine on.
            var sine = Add<BhvSine>(cell.icon.gameObject);
            sine.movement = BhvSine.Movement.vertical;
            sine.period = 1f;
            // The magnitude is set by name through Set, while movement and period are assigned
            // directly.
            Set(sine, "_magnitude", 8f);
            sine.enabled = false;
            Btn("skin", root.transform, cell, "OnCellTouch");
        }
        return page;
    }

    /// <summary>MWheelPanelBuy with its two states: 0 the price, buy and ad buttons (pages 0-2),
    /// 1 a hint that the page's skins come from chests.</summary>
    static MWheelPanelBuy BuyPanel(Transform content)
    {
        var root = Ui("BuyPanel", content, 0, -650);
        var buy = Add<MWheelPanelBuy>(root);
        // The switch on the root selects between PriceState and ChestState, and its index follows
        // the order in which they are created next: price is 0 and chest is 1.
        Add<UISwitchChild>(root);
        buy.rewardVideo = Add<RewardVideoAdCtrl>(root);
        var price = Ui("PriceState", root.transform);
        var chest = Ui("ChestState", root.transform);
        Label("ChestHint", chest.transform, "Open chests to win these");
        // The chest hint starts hidden, so the price state shows first.
        chest.SetActive(false);

        var buyButton = Btn("buy", price.transform, buy, "OnBuyButton", null, -200, 0);
        // The buy button carries a UIEffect that starts disabled.
        Add<UIEffect>(buyButton.gameObject).enabled = false;
        buy.priceText = Label("Price", buyButton.transform, "1000");
        buy.btnBuy = buyButton.gameObject;
        var adButton = Btn("ad", price.transform, buy, "OnVideoAdButton", null, 200, 0);
        buy.rewardText = Label("Reward", adButton.transform, "500");
        buy.btnAd = adButton.gameObject;
        return buy;
    }

    public static GameObject SettingWindow
    {
        get
        {
            return Get("SettingWindow", () =>
            {
                Transform content;
                var setting = Window<MPopSetting>("SettingWindow", out content);
                // Both toggles start on through Switch; vibration is placed at y 200 and sound at
                // y 0.
                setting.vibrateToggle = Switch("vibration", content, setting, "OnSetVibrate", 0, 200);
                setting.soundToggle = Switch("sound", content, setting, "OnSetAudio", 0, 0);
                Btn("privacy", content, setting, "OnPrivacySetting", null, 0, -200);
                var close = Btn("close", content, setting, "OnButtonDown", "close", 0, -400);
                // The close button also calls PopEnd on the UIPopAnimate that GetComponent finds
                // on the window's object, so one click reaches both OnButtonDown("close") and
                // PopEnd.
                close.onClick.AddPersistentListener(setting.GetComponent<UIPopAnimate>(), "PopEnd");
                return setting.gameObject;
            });
        }
    }

    /// <summary>A toggle, on at first, whose change calls the method with its value.</summary>
    static Toggle Switch(string name, Transform parent, Object target, string method, float x, float y)
    {
        var toggle = Img(name, parent, x, y).gameObject.AddComponent<Toggle>();
        // isOn is set before the listener is added, so building the toggle never calls the target
        // method.
        toggle.isOn = true;
        toggle.onValueChanged.AddDynamicPersistentListener(target, method);
        return toggle;
    }

    /// <summary>The editor: the command field, level field and custom-map toggle, the main buttons on
    /// their panel, and the button panel (shown by "panel") with the page buttons "commands" and "tags"
    /// over the command page and the tag page.</summary>
    public static GameObject MapEditorWindow
    {
        get
        {
            return Get("MapEditorWindow", () =>
            {
                Transform content;
                var editor = Window<MPopMapEditor>("MapEditorWindow", out content);
                editor.inputField = Img("command", content, 0, 800).gameObject.AddComponent<InputField>();
                editor.jumpLevelField = Img("level", content, -300, 650).gameObject.AddComponent<InputField>();
                editor.customMapToggle = Img("custom_map", content, 300, 650).gameObject.AddComponent<Toggle>();

                var main = Ui("MainPanel", content, 0, 450);
                for (int i = 0; i < EditorMainButtons.Length; i++)
                {
                    // The nine main buttons are laid out in rows of five, 200 apart; for example,
                    // i = 7 gives x = (2-2)*200 = 0 and y = -120 on the second row.
                    Btn(EditorMainButtons[i], main.transform, editor, "OnMainButtonDown", EditorMainButtons[i],
                        (i % 5 - 2) * 200, -(i / 5) * 120);
                }

                var panel = Ui("ButtonPanel", content, 0, -200);
                editor.buttonPanel = panel;
                // The page indexes 0 and 1 match the order of PanelGroup's children: CommandPage
                // is created first and TagPage second.
                Btn("commands", panel.transform, editor, "OnSwitchPage", 0, -200, 400);
                Btn("tags", panel.transform, editor, "OnSwitchPage", 1, 200, 400);
                var group = Ui("PanelGroup", panel.transform);
                editor.panelGroup = Add<UISwitchChild>(group);
                var commands = Ui("CommandPage", group.transform);
                for (int i = 0; i < EditorCommands.Length; i++)
                {
                    // The thirteen commands are placed in rows of five starting at y 200; i = 12
                    // lands at x 0 and y 200 - 2*120 = -40.
                    Btn(EditorCommands[i], commands.transform, editor, "OnButtonDown", EditorCommands[i],
                        (i % 5 - 2) * 200, 200 - (i / 5) * 120);
                }
                var tags = Ui("TagPage", group.transform);
                for (int i = 0; i < EditorTags.Length; i++)
                {
                    // The 33 tags are placed in rows of six, 170 apart; i = 32 is row 5, column 2,
                    // which gives x (2-2.5)*170 = -85 and y 250 - 5*110 = -300.
                    Btn(EditorTags[i], tags.transform, editor, "OnButtonTag", EditorTags[i],
                        (i % 6 - 2.5f) * 170, 250 - (i / 6) * 110);
                }
                // The tag page starts hidden, so the command page shows first; the whole button
                // panel is hidden until the "panel" button shows it.
                tags.SetActive(false);
                panel.SetActive(false);
                return editor.gameObject;
            });
        }
    }

    /// <summary>A text rolling to its target number.</summary>
    static UIRollNumber Roll(string name, Transform parent, float x, float y)
    {
        // The roll number is placed on the label itself and starts from the text "0".
        var label = Label(name, parent, "0", x, y);
        var roll = label.gameObject.AddComponent<UIRollNumber>();
        roll.textLabel = label;
        return roll;
    }

    /// <summary>An image with a UIFrameIndex over count blank frames (name_0, name_1, ...).</summary>
    static UIFrameIndex Frames(string name, Transform parent, int count, float x = 0f, float y = 0f)
    {
        var frames = Img(name, parent, x, y).gameObject.AddComponent<UIFrameIndex>();
        // Each frame's sprite name is the image's name, an underscore and the frame index:
        // Frames("Bg", ..., 2) loads Bg_0 and Bg_1.
        frames.sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            frames.sprites[i] = Icon(name + "_" + i);
        }
        return frames;
    }

    /// <summary>An image showing a wheel icon of WheelAtlas by index ("icons_*").</summary>
    static UIAtlasFrame AtlasIcon(string name, Transform parent, float x = 0f, float y = 0f)
    {
        var image = Img(name, parent, x, y);
        // The image and the frame both start from icons_default, so the image shows the default
        // icon until an index is chosen.
        image.sprite = Icon("icons_default");
        var frame = image.gameObject.AddComponent<UIAtlasFrame>();
        // Reading WheelAtlas here passes the wheel-atlas key to Get, so every AtlasIcon refers to
        // the atlas stored under that key.
        frame.atlas = WheelAtlas;
        frame.defaultSprite = Icon("icons_default");
        frame.atlasNameTemplate = "icons_*";
        return frame;
    }
}

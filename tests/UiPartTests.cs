// The UI parts and model parts that prefabs use: each set up as a prefab would (fields set before it wakes), driven by the engine loop.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;
using static BehaviourTests;

public class UiPartTests
{
    /// <summary>
    /// Rounds to two decimals and adds 0f so a negative zero prints as "0"; e.g. -71.996 prints
    /// "-72".
    /// </summary>
    static string F(params float[] values)
    {
        return string.Join(" ", values.Select(v => (Mathf.Round(v * 100) / 100 + 0f).ToString(CultureInfo.InvariantCulture)));
    }

    static Text Label(string text = "")
    {
        return Make<Text>(t => t.text = text);
    }

    [Fact]
    public void AtlasFrameShowsTheIndexedSpriteAtNativeSize()
    {
        Engine.Reset();
        var atlas = new SpriteAtlas { sprites = new[] { new Sprite("icon_0", 10, 20), new Sprite("icon_3", 30, 40) } };
        // The index fills the * of the template: index 7 is capped by indexMax 3 to "icon_3", and
        // the image takes that sprite's native size.
        var frame = Make<UIAtlasFrame>(f => { f.gameObject.AddComponent<Image>(); f.atlas = atlas; f.atlasNameTemplate = "icon_*"; f.indexMax = 3; });
        var image = frame.GetComponent<Image>();
        frame.index = 7;
        Assert.Equal("icon_3", image.sprite.name);
        Assert.Equal(new Vector2(30, 40), image.rectTransform.sizeDelta);
        frame.index = -1;
        Assert.Equal("icon_0", image.sprite.name);
        frame.frameName = "icon_3";
        Assert.Equal("icon_3", image.sprite.name);
        // A frame name with no match in the atlas falls back to defaultSprite.
        frame.defaultSprite = new Sprite("blank", 5, 5);
        frame.frameName = "icon_9";
        Assert.Equal("blank", image.sprite.name);
    }

    [Fact]
    public void ColorIndexPicksTheClampedColour()
    {
        Engine.Reset();
        var c = Make<UIColorIndex>(x => { x.gameObject.AddComponent<Image>(); x.colors = new[] { Color.red, Color.green, Color.blue }; });
        c.index = 1;
        Assert.Equal(Color.green, c.GetComponent<Image>().color);
        // Indices past either end clamp: 7 gives the last colour and -1 the first.
        c.index = 7;
        Assert.Equal(Color.blue, c.GetComponent<Image>().color);
        c.index = -1;
        Assert.Equal(Color.red, c.GetComponent<Image>().color);
    }

    [Fact]
    public void FrameIndexShowsTheClampedSpriteOnceAwake()
    {
        Engine.Reset();
        var sprites = new[] { new Sprite("off", 10, 10), new Sprite("on", 20, 30) };
        var f = Make<UIFrameIndex>(x => { x.gameObject.AddComponent<Image>(); x.sprites = sprites; x.index = 1; });
        var image = f.GetComponent<Image>();
        // The index set during setup has not been applied yet; only a later assignment updates the
        // image.
        Assert.Null(image.sprite);
        // The index 5 clamps to the last sprite, and the image resizes to that sprite's 20 by 30.
        f.index = 5;
        Assert.Same(sprites[1], image.sprite);
        Assert.Equal(new Vector2(20, 30), image.rectTransform.sizeDelta);
        f.index = -1;
        Assert.Same(sprites[0], image.sprite);
    }

    /// <summary>
    /// Poses read as scale, x/y/z angles, then local x and y. The move modes come in from one side
    /// and leave toward the opposite one, e.g. MOVE_UP starts at y -576 and ends at +576. FADE
    /// instead ends at scale 0.3.
    /// </summary>
    [Theory]
    [InlineData(UIPopAnimate.ANIMATE_STATE.SCALE, "0.7 0 0 0 0 0", "0.7 0 0 0 0 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.SPREAD, "2.5 0 0 0 0 0", "2.5 0 0 0 0 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.ROTATE_X, "1 -72 0 0 0 0", "1 -72 0 0 0 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.ROTATE_Y, "1 0 -72 0 0 0", "1 0 -72 0 0 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.ROTATE_Z, "1 0 0 -72 0 0", "1 0 0 -72 0 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.MOVE_UP, "1 0 0 0 0 -576", "1 0 0 0 0 576")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.MOVE_DOWN, "1 0 0 0 0 576", "1 0 0 0 0 -576")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.MOVE_LEFT, "1 0 0 0 324 0", "1 0 0 0 -324 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.MOVE_RIGHT, "1 0 0 0 -324 0", "1 0 0 0 324 0")]
    [InlineData(UIPopAnimate.ANIMATE_STATE.FADE, "1 0 0 0 0 0", "0.3 0 0 0 0 0")]
    public void PopAnimateComesInGoesOutAndCallsBack(UIPopAnimate.ANIMATE_STATE mode, string inPose, string outPose)
    {
        Engine.Reset();
        var dark = Make<Image>(i => i.color = new Color(0, 0, 0, 0.6f));
        var content = new GameObject("Content").AddComponent<RectTransform>();
        var pop = Make<UIPopAnimate>(p => { p.darkImage = dark; p.content = content.gameObject; p.isAutoEndAnimate = false; p.animatePopIn = p.animatePopOut = mode; });
        var group = pop.GetComponent<CanvasGroup>();
        string Pose()
        {
            var e = content.localEulerAngles;
            return F(content.localScale.x, Mathf.DeltaAngle(0, e.x), Mathf.DeltaAngle(0, e.y), Mathf.DeltaAngle(0, e.z), content.localPosition.x, content.localPosition.y);
        }
        // Both the group and the dark backdrop start fully transparent.
        Assert.Equal(inPose + " 0 0", Pose() + " " + F(group.alpha, dark.color.a));
        Engine.Run(0.6f);
        // After 0.6 s every mode rests at identity with full alpha, and the backdrop is back at
        // its 0.6 alpha.
        Assert.Equal("1 0 0 0 0 0 1 0.6", Pose() + " " + F(group.alpha, dark.color.a));
        int called = 0;
        pop.PopEnd(() => called++);
        Engine.Run(0.55f);
        // The out pose is reached with alpha 0 within 0.55 s, and the callback has run exactly
        // once.
        Assert.Equal(outPose + " 0", Pose() + " " + F(group.alpha));
        Assert.Equal(1, called);
        Engine.Run(0.1f);
        // Unity's overloaded == reports a destroyed component as null, which shows the popup
        // removed itself.
        Assert.True(pop == null);
    }

    [Fact]
    public void PopAnimateEndsByItselfAfterItsDelay()
    {
        Engine.Reset();
        var content = new GameObject("Content").AddComponent<RectTransform>();
        // isAutoEndAnimate is left at its default here, so closing comes from delayEndTime alone.
        var pop = Make<UIPopAnimate>(p => { p.content = content.gameObject; p.delayEndTime = 1f; });
        // At 1.4 s, past the 1 s delay, the popup is still fully shown; by 2.2 s it is gone.
        Engine.Run(1.4f);
        Assert.Equal(1f, pop.GetComponent<CanvasGroup>().alpha);
        Engine.Run(0.8f);
        Assert.True(pop == null);
    }

    [Fact]
    public void RollCustomWaitsThenEasesTheSliderAndStops()
    {
        Engine.Reset();
        int ended = 0;
        var roll = Make<UIRollCustom>(r => { r.compType = UIRollCustom.ComponentType.Slider; r.gameObject.AddComponent<Slider>(); r.runWaitTimer = 0.5f; r.scrollEndEvent.AddListener(() => ended++); });
        var slider = roll.GetComponent<Slider>();
        roll.targetValue = 0.8f;
        // Nothing moves during the 0.5 s wait; just after it the slider has started but is below
        // half.
        Engine.Run(0.4f);
        Assert.Equal(0f, slider.value);
        Engine.Run(0.2f);
        Assert.InRange(slider.value, 0.01f, 0.5f);
        Engine.Run(3f);
        Assert.Equal(0.8f, slider.value, 2);
        Assert.Equal(1, ended);
        // After ScrollTo followed by Stop, the slider ends at 0.2 and no end event is raised.
        roll.ScrollTo(0.2f);
        roll.Stop();
        Engine.Run(1f);
        Assert.Equal(0.2f, slider.value);
        Assert.Equal(1, ended);
        // With the current value already at the target, setting the target again still finishes
        // the roll and raises the end event a second time.
        roll.lerpValue = 0.5f;
        roll.targetValue = 0.5f;
        Engine.Run(0.4f);
        roll.targetValue = 0.5f;
        Engine.Run(1f);
        Assert.Equal(2, ended);
    }

    /// <summary>
    /// Worked cases: 3725 s is 62:05 in TIMER (minutes are not folded into hours) but 1:02:05 in
    /// TIMER_FULL. KMBT shows values under 1000 as whole numbers and float.MaxValue as MAX.
    /// CUSTOMER leaves the label's text as it was.
    /// </summary>
    [Theory]
    [InlineData(UIRollNumber.VALUE_TYPE.INTEGER, 12.6f, "13")]
    [InlineData(UIRollNumber.VALUE_TYPE.FIXED_2, 3.14159f, "3.14")]
    [InlineData(UIRollNumber.VALUE_TYPE.TIMER, 3725f, "62:05")]
    [InlineData(UIRollNumber.VALUE_TYPE.TIMER, 65f, "01:05")]
    [InlineData(UIRollNumber.VALUE_TYPE.TIMER_FULL, 3725f, "1:02:05")]
    [InlineData(UIRollNumber.VALUE_TYPE.PERCENTAGE, 0.256f, "26%")]
    [InlineData(UIRollNumber.VALUE_TYPE.KMBT_FIXED2, 12.4f, "12")]
    [InlineData(UIRollNumber.VALUE_TYPE.KMBT_FIXED2, 1500f, "1.50K")]
    [InlineData(UIRollNumber.VALUE_TYPE.KMBT_FIXED2, 2500000f, "2.50M")]
    [InlineData(UIRollNumber.VALUE_TYPE.KMBT_FIXED2, 3.5e9f, "3.50B")]
    [InlineData(UIRollNumber.VALUE_TYPE.KMBT_FIXED2, 4.25e12f, "4.25T")]
    [InlineData(UIRollNumber.VALUE_TYPE.KMBT_FIXED2, float.MaxValue, "MAX")]
    [InlineData(UIRollNumber.VALUE_TYPE.THOUSAND_SEPARATOR, 1234567f, "1,234,567")]
    [InlineData(UIRollNumber.VALUE_TYPE.CUSTOMER, 5f, "label")]
    public void RollNumberFormats(UIRollNumber.VALUE_TYPE type, float value, string expected)
    {
        Engine.Reset();
        // With playAtStart off, ForceSetValue writes the formatted text at once.
        var roll = Make<UIRollNumber>(r => { r.gameObject.AddComponent<Text>().text = "label"; r.valueType = type; r.playAtStart = false; });
        roll.ForceSetValue(value);
        Assert.Equal(expected, roll.GetComponent<Text>().text);
    }

    [Fact]
    public void RollNumberWaitsThenRollsToTheTargetInItsTemplate()
    {
        Engine.Reset();
        int ended = 0;
        var roll = Make<UIRollNumber>(r =>
        {
            r.textLabel = r.gameObject.AddComponent<Text>();
            r.formatTemplate = "{{0}} coins";
            r.showPlusSymbol = true;
            r.runWaitTimer = 0.5f;
            r.scrollEndEvent.AddListener(() => ended++);
        });
        roll.targetValue = 100;
        Engine.Run(0.4f);
        // The plus sign is shown even on zero, and the number lands in the template before "
        // coins".
        Assert.Equal("+0 coins", roll.textLabel.text);
        Engine.Run(0.5f);
        // Just after the wait the label is partway, not yet at 100.
        Assert.NotEqual("+100 coins", roll.textLabel.text);
        Engine.Run(3f);
        Assert.Equal("+100 coins", roll.textLabel.text);
        Assert.Equal(1, ended);
        // A format change made mid-life applies to the next roll, so 1000 shows as +1.00K.
        roll.valueType = UIRollNumber.VALUE_TYPE.KMBT_FIXED2;
        roll.targetValue = 1000;
        Engine.Run(4f);
        Assert.Equal("+1.00K coins", roll.textLabel.text);
    }

    /// <summary>
    /// The fill is centred at (100,50) and is 200 by 40, so its edges are x 0..200 and y 30..70. A
    /// quarter of the length back from the growing edge gives 200-50=150 for LeftToRight and
    /// 70-10=60 for BottomToTop. The cross axis and z keep the pin's own values.
    /// </summary>
    [Theory]
    [InlineData(Slider.Direction.LeftToRight, 150f, 0f)]
    [InlineData(Slider.Direction.RightToLeft, 50f, 0f)]
    [InlineData(Slider.Direction.BottomToTop, 0f, 60f)]
    [InlineData(Slider.Direction.TopToBottom, 0f, 40f)]
    public void SliderPinSitsAQuarterFillAlongTheGrowingEdge(Slider.Direction direction, float x, float y)
    {
        Engine.Reset();
        var fill = new GameObject("Fill").AddComponent<RectTransform>();
        fill.position = new Vector3(100, 50, 0);
        fill.sizeDelta = new Vector2(200, 40);
        var slider = Make<Slider>(s => { s.fillRect = fill; s.direction = direction; });
        var pin = Make<UISliderPin>(p => { p.slider = slider; p.transform.position = new Vector3(0, 0, 7); });
        Engine.Step(0.1f);
        Near(new Vector3(x, y, 7), pin.transform.position);
    }

    /// <summary>
    /// Three children: SELECT_ONE shows only the clamped index (9 gives the last, -1 the first).
    /// DISPLAY_COUNT shows the first n, and HIDE_COUNT hides the first n. FRAME_INDEX swaps each
    /// child's sprite instead of toggling it.
    /// </summary>
    [Theory]
    [InlineData(UISwitchChild.MODE.SELECT_ONE, UISwitchChild.ACTION.OBJECT_ACTIVE, 1, "010")]
    [InlineData(UISwitchChild.MODE.SELECT_ONE, UISwitchChild.ACTION.OBJECT_ACTIVE, 9, "001")]
    [InlineData(UISwitchChild.MODE.DISPLAY_COUNT, UISwitchChild.ACTION.OBJECT_ACTIVE, 9, "111")]
    [InlineData(UISwitchChild.MODE.HIDE_COUNT, UISwitchChild.ACTION.OBJECT_ACTIVE, 1, "011")]
    [InlineData(UISwitchChild.MODE.DISPLAY_COUNT, UISwitchChild.ACTION.FRAME_INDEX, 2, "110")]
    [InlineData(UISwitchChild.MODE.SELECT_ONE, UISwitchChild.ACTION.FRAME_INDEX, -1, "100")]
    public void SwitchChildShowsChildrenByModeAndAction(UISwitchChild.MODE mode, UISwitchChild.ACTION action, int index, string shown)
    {
        Engine.Reset();
        var on = new Sprite("key_full");
        var s = Make<UISwitchChild>(x =>
        {
            x.mode = mode;
            x.action = action;
            for (int i = 0; i < 3; i++)
            {
                Make<UIFrameIndex>(f => { f.gameObject.AddComponent<Image>(); f.sprites = new[] { new Sprite("key_empty"), on }; }, x.transform);
            }
        });
        s.index = index;
        // For FRAME_INDEX a child counts as shown when its image holds the shared "on" sprite.
        var got = s.transform.Cast<Transform>().Select(c => action == UISwitchChild.ACTION.OBJECT_ACTIVE ? c.gameObject.activeSelf : c.GetComponent<Image>().sprite == on);
        Assert.Equal(shown, string.Concat(got.Select(b => b ? "1" : "0")));
    }

    /// <summary>
    /// After 0.25 s, 3725.75 s leaves 3725.5 s, which is 1 h 2 min 5.5 s: TIMER_MINUTE shows
    /// hours:minutes and TIMER_MS adds 500 ms. With INTER, 8.75 s left shows as 9.
    /// </summary>
    [Theory]
    [InlineData(UITextTimer.TIMER_TYPE.INTER, 9f, "9")]
    [InlineData(UITextTimer.TIMER_TYPE.PERCENTAGE, 1f, "25%")]
    [InlineData(UITextTimer.TIMER_TYPE.TIMER_MINUTE, 3725.75f, "01:02")]
    [InlineData(UITextTimer.TIMER_TYPE.TIMER_SECOND, 3725.75f, "01:02:05")]
    [InlineData(UITextTimer.TIMER_TYPE.TIMER_MS, 3725.75f, "01:02:05:500")]
    public void TextTimerShowsTheTimeLeft(UITextTimer.TIMER_TYPE type, float time, string expected)
    {
        Engine.Reset();
        var timer = Make<UITextTimer>(t => { t.gameObject.AddComponent<Text>(); t.timeType = type; });
        timer.StartTimer(time);
        Engine.Step(0.25f);
        Assert.Equal(expected, timer.GetComponent<Text>().text);
    }

    [Fact]
    public void TextTimerRaisesFinishEventsOnceOrWhenForced()
    {
        Engine.Reset();
        int finished = 0;
        var timer = Make<UITextTimer>(t => { t.gameObject.AddComponent<Text>(); t.targetTimer = 1f; t.activeAtStart = true; t.finishEvents.AddListener(() => finished++); });
        Engine.Run(0.9f);
        Assert.Equal(0, finished);
        Engine.Run(1f);
        Assert.Equal(1, finished);
        // A timer stopped without forcing never raises finish, however long it runs.
        timer.StartTimer(5f);
        timer.StopTimer();
        Engine.Run(6f);
        Assert.Equal(1, finished);
        // Forcing the stop raises finish at once.
        timer.StopTimer(true);
        Assert.Equal(2, finished);
    }

    [Fact]
    public void TextTypesOutSkipsAndCallsBack()
    {
        Engine.Reset();
        var label = Label();
        int done = 0;
        label.TypeText("Hello", 0.1f, () => done++);
        // At 0.1 s per letter, 0.25 s shows only two of five letters.
        Engine.Run(0.25f, 0.05f);
        Assert.Equal("He", label.text);
        Assert.True(label.IsSkipable());
        label.SkipTypeText();
        Assert.Equal("Hello", label.text);
        Assert.Equal(1, done);
        Assert.False(label.IsSkipable());
        // The total of 11 means the first callback did not run again; only the new one (+10)
        // fired.
        label.TypeText("Bye", 0.1f, () => done += 10);
        Engine.Run(0.5f, 0.05f);
        Assert.Equal("Bye", label.text);
        Assert.Equal(11, done);
    }

    [Fact]
    public void ModelTextureChangeSetsTheClampedSkin()
    {
        Engine.Reset();
        var skins = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        var m = Make<ModelTextureChange>(x => { x.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material("wheel"); x.textures = skins; });
        var material = m.GetComponent<Renderer>().sharedMaterial;
        m.index = 1;
        Assert.Same(skins[1], material.mainTexture);
        m.index = 9;
        Assert.Same(skins[2], material.mainTexture);
        m.index = -1;
        Assert.Same(skins[0], material.mainTexture);
    }

    [Fact]
    public void ModelViewerShowsTheSkinWithAPunch()
    {
        Engine.Reset();
        var viewer = Object.Instantiate(Prefabs.ModelViewer).GetComponent<StaticModelManager>();
        var material = viewer.transform.Find("wheel").GetComponent<Renderer>().sharedMaterial;
        Assert.Same(viewer, StaticModelManager.Instance);
        // A skin set before the first frame is not shown yet; after one step the same call applies
        // skin 2.
        viewer.SetViewSkin(2);
        Assert.Equal("wheel_skin_0", material.mainTexture.name);
        Engine.Step(0.02f);
        viewer.SetViewSkin(2);
        Assert.Equal("wheel_skin_2", material.mainTexture.name);
        Engine.Run(0.2f);
        // The skin change also starts a scale punch that settles back to one within 0.6 s.
        Assert.NotEqual(Vector3.one, viewer.transform.localScale);
        Engine.Run(0.4f);
        Near(Vector3.one, viewer.transform.localScale, 0.001f);
    }

    [Fact]
    public void TargetNumberShowsScoreOverTargetInDangerOrSafe()
    {
        var play = Play.Start();
        Engine.Step(0.02f);
        var gm = GameManager.instance;
        var danger = new Material("danger");
        var safe = new Material("safe");
        var target = Make<TargetNumberCtrl>(t =>
        {
            t.textMesh = Make<MeshRenderer>(null, t.transform).gameObject.AddComponent<TextMesh>();
            t.dangerMaterial = danger;
            t.safeMaterial = safe;
        });
        var renderer = target.textMesh.GetComponent<MeshRenderer>();
        gm.passLevelCondition = 0.5f;
        gm.pointMax = 10;
        gm.point = 3;
        // The target is passLevelCondition times pointMax: 0.5×10 = 5, and 3 below it uses the
        // danger material. With pointMax 5 the target of 2.5 shows as 2, and 3 passes it, so safe
        // is used.
        Engine.Step(0.02f);
        Assert.Equal("3/5", target.textMesh.text);
        Assert.Same(danger, renderer.sharedMaterial);
        gm.pointMax = 5;
        Engine.Step(0.02f);
        Assert.Equal("3/2", target.textMesh.text);
        Assert.Same(safe, renderer.sharedMaterial);
    }

    [Fact]
    public void PackerPacksEachOverloadIntoOneFloat()
    {
        // Each value is clamped to 0..1, scaled to its field's maximum and truncated, with the
        // first argument in the lowest bits. Four values take 6 bits each: 0.5 gives 31, 1 gives
        // 63<<6, -1 gives 0, and 2 gives 63<<18 = 16515072.
        Assert.Equal(16515072f + 31 + (63 << 6), Packer.ToFloat(0.5f, 1, -1, 2));
        // The Vector4 overload matches the clamped values 0 and 1 given in place of -1 and 2.
        Assert.Equal(Packer.ToFloat(0.5f, 1, 0, 1), Packer.ToFloat(new Vector4(0.5f, 1, -1, 2)));
        // Three values take 8 bits each: -1 gives 0, 0.5 gives 127<<8, and 1 gives 255<<16.
        Assert.Equal((255 << 16) + (127 << 8) + 0f, Packer.ToFloat(-1, 0.5f, 1));
        // Two values take 12 bits each. Every layout uses 24 bits, which a float holds exactly.
        Assert.Equal((4095 << 12) + 2047f, Packer.ToFloat(0.5f, 3));
    }
}

// The behaviours that prefabs use: each part set up as a prefab would (fields set before it wakes), driven by the engine loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class BehaviourTests
{
    /// <summary>Stands for the wheel: records the messages that floors and areas send it.</summary>
    public class Wheel : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void OnSetGravity(float ratio) { got.Add("gravity " + ratio.ToString(CultureInfo.InvariantCulture)); }
        void OnSpeedUp(float time) { got.Add("speed " + time.ToString(CultureInfo.InvariantCulture)); }
    }

    internal static T Make<T>(Action<T> set = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        var c = go.AddComponent<T>();
        if (set != null)
        {
            set(c);
        }
        go.SetActive(true);
        return c;
    }

    internal static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True((expected - actual).magnitude < tolerance, actual + " is not " + expected);
    }

    static Wheel Body(string tag, Vector3 at)
    {
        var w = Make<Wheel>(x => { x.tag = tag; x.gameObject.AddComponent<BoxCollider>(); x.gameObject.AddComponent<Rigidbody>().isKinematic = true; });
        w.transform.position = at;
        return w;
    }

    static T Area<T>(Action<T> set) where T : Component
    {
        return Make<T>(c => { c.gameObject.AddComponent<BoxCollider>().isTrigger = true; c.transform.localScale = new Vector3(4, 4, 4); set(c); });
    }

    [Fact]
    public void BulletSpeedsUpAlongForwardAndDrops()
    {
        Engine.Reset();
        var bullet = Make<BhvBullet>(b => { b.speed = 2; b.acceleration = 1; b.gravity = 1; b.transform.eulerAngles = new Vector3(0, 90, 0); });
        Engine.Run(1f);
        Near(new Vector3(2.508f, -1, 0), bullet.transform.position);
    }

    [Fact]
    public void CameraFollowsAtPinOffsetTurnedByTargetYaw()
    {
        Engine.Reset();
        var target = new GameObject("player").transform;
        target.position = new Vector3(0, 0, 10);
        var cam = Make<BhvCameraFollow>(c => { c.followTarget = target; c.pinOffset = new Vector3(0, 3, -6); c.transform.position = new Vector3(0, 8, -12); });
        Engine.Run(6f);
        Near(new Vector3(0, 3, 4), cam.transform.position);
        target.eulerAngles = new Vector3(0, 90, 0);
        Engine.Run(6f);
        Near(new Vector3(-6, 3, 10), cam.transform.position);
        Assert.Equal(90f, cam.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void CameraLookAtAndSpeedUpWearOff()
    {
        Engine.Reset();
        var target = new GameObject("player").transform;
        var cam = Make<BhvCameraFollow>(c => { c.followTarget = target; c.pinOffset = new Vector3(0, 3, -6); c.defaultRotation = new Vector3(10, 0, 0); });
        Engine.Run(6f);
        cam.SetLookAtDelay(0.5f);
        Engine.Step(1f / 60);
        Assert.Equal(26.57f, cam.transform.eulerAngles.x, 1);
        cam.SetRotateSpeedUp(0.5f);
        target.position = new Vector3(0, 0, 10);
        Engine.Step(1f / 60);
        Assert.Equal(-6 + 10 / 6f, cam.transform.position.z, 2);
        Engine.Run(6f);
        Assert.Equal(10f, cam.transform.eulerAngles.x, 1);
        target.position = new Vector3(0, 0, 20);
        Engine.Step(1f / 60);
        Assert.Equal(4 + 10 / 30f, cam.transform.position.z, 2);
    }

    [Fact]
    public void EasyPoolGetsPutsAndPutsLater()
    {
        Engine.Reset();
        var pool = Make<BhvEasyPool>(p =>
        {
            p.initCacheSize = 2;
            p.cloneObject = new GameObject("point");
            p.cloneObject.transform.SetParent(p.transform);
            p.cloneObject.SetActive(false);
        });
        Assert.Equal(3, pool.transform.childCount);
        var a = pool.Get();
        Assert.True(a.activeInHierarchy);
        pool.Put(a);
        Assert.False(a.activeSelf);
        Assert.Same(a, pool.Get());
        pool.Put(a, 1f);
        Engine.Run(0.9f);
        Assert.True(a.activeSelf);
        Engine.Run(0.2f);
        Assert.False(a.activeSelf);
        var made = new[] { pool.Get(), pool.Get(), pool.Get() };
        Assert.Contains(a, made);
        Assert.Equal(4, made.Concat(new[] { pool.cloneObject }).Distinct().Count());
    }

    [Fact]
    public void MoveToArrivesAndRaisesOnFinishEvents()
    {
        Engine.Reset();
        var goal = new GameObject("goal");
        goal.transform.position = new Vector3(2, 0, 0);
        int finished = 0;
        var mover = Make<BhvMoveTo>(m => { m.targetObject = goal; m.activeAtStart = true; m.speed = 2; m.speedMax = 2; m.OnFinishEvents.AddListener(() => finished++); });
        Engine.Run(0.5f);
        Near(new Vector3(1, 0, 0), mover.transform.position, 0.05f);
        Assert.Equal(0, finished);
        Engine.Run(1f);
        Near(goal.transform.position, mover.transform.position, 0.001f);
        Near(Vector3.right, mover.transform.forward);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void PinFollowsTargetPositionUntilUnpinned()
    {
        Engine.Reset();
        var target = new GameObject("target").transform;
        target.position = new Vector3(1, 2, 3);
        target.eulerAngles = new Vector3(0, 45, 0);
        var pin = Make<BhvPin>();
        pin.Pin(target);
        Engine.Step(0.1f);
        Near(new Vector3(1, 2, 3), pin.transform.position);
        Near(Vector3.zero, pin.transform.eulerAngles);
        pin.UnPin();
        target.position = Vector3.zero;
        Engine.Step(0.1f);
        Near(new Vector3(1, 2, 3), pin.transform.position);
    }

    [Fact]
    public void RotateTurnsDegreesPerSecond()
    {
        Engine.Reset();
        var r = Make<BhvRotate>(b => b.angle = new Vector3(0, 90, 0));
        Engine.Run(1f);
        Assert.Equal(90f, r.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void RotateAroundCirclesThePivot()
    {
        Engine.Reset();
        var pivot = new GameObject("pivot").transform;
        pivot.position = new Vector3(0, 0, 5);
        var r = Make<BhvRotateAround>(b => { b.pivot = pivot; b.rotateAxis = Vector3.up; b.speed = 90; b.transform.position = new Vector3(1, 0, 5); });
        Engine.Run(1f);
        Near(new Vector3(0, 0, 4), r.transform.position);
    }

    [Fact]
    public void ShakeMovesAboutRestThenStops()
    {
        Engine.Reset();
        var rest = new Vector3(1, 2, 3);
        var s = Make<BhvShake>(b => b.transform.localPosition = rest);
        s.Shake(0.5f, 2f);
        Engine.Run(0.25f);
        Assert.NotEqual(rest, s.transform.localPosition);
        Near(rest, s.transform.localPosition, 0.18f);
        Engine.Run(0.3f);
        Assert.Equal(rest, s.transform.localPosition);
    }

    [Theory]
    [InlineData(BhvSine.Wave.sine, BhvSine.Movement.horizontal, "3 2 3 1 1 1 0 0 0 2")]
    [InlineData(BhvSine.Wave.triangle, BhvSine.Movement.vertical, "1 4 3 1 1 1 0 0 0 2")]
    [InlineData(BhvSine.Wave.sawtooth, BhvSine.Movement.depth, "1 2 2 1 1 1 0 0 0 -1")]
    [InlineData(BhvSine.Wave.reverseSawtooth, BhvSine.Movement.scale, "1 2 3 2 2 2 0 0 0 1")]
    [InlineData(BhvSine.Wave.square, BhvSine.Movement.scaleX, "1 2 3 -1 1 1 0 0 0 -2")]
    [InlineData(BhvSine.Wave.sine, BhvSine.Movement.scaleY, "1 2 3 1 3 1 0 0 0 2")]
    [InlineData(BhvSine.Wave.sine, BhvSine.Movement.scaleZ, "1 2 3 1 1 3 0 0 0 2")]
    [InlineData(BhvSine.Wave.sine, BhvSine.Movement.eulerX, "1 2 3 1 1 1 2 0 0 2")]
    [InlineData(BhvSine.Wave.triangle, BhvSine.Movement.eulerY, "1 2 3 1 1 1 0 2 0 2")]
    [InlineData(BhvSine.Wave.reverseSawtooth, BhvSine.Movement.eulerZ, "1 2 3 1 1 1 0 0 1 1")]
    [InlineData(BhvSine.Wave.square, BhvSine.Movement.value, "1 2 3 1 1 1 0 0 0 -2")]
    public void SineDrivesItsChannelAQuarterPeriodIn(BhvSine.Wave wave, BhvSine.Movement movement, string expected)
    {
        Engine.Reset();
        var s = Make<BhvSine>(b => { b.wave = wave; b.movement = movement; b.period = 4; b.magnitude = 2; b.transform.localPosition = new Vector3(1, 2, 3); });
        Engine.Run(1f);
        var t = s.transform;
        var e = t.localEulerAngles;
        var all = new[] { t.localPosition.x, t.localPosition.y, t.localPosition.z, t.localScale.x, t.localScale.y, t.localScale.z,
            Mathf.DeltaAngle(0, e.x), Mathf.DeltaAngle(0, e.y), Mathf.DeltaAngle(0, e.z), s.value };
        Assert.Equal(expected, string.Join(" ", all.Select(v => (Mathf.Round(v * 100) / 100 + 0f).ToString(CultureInfo.InvariantCulture))));
    }

    [Fact]
    public void SinePitchGoesOnPastNinety()
    {
        Engine.Reset();
        var s = Make<BhvSine>(b => { b.movement = BhvSine.Movement.eulerX; b.period = 4; b.magnitude = 20; b.transform.localEulerAngles = new Vector3(80, 0, 0); });
        Engine.Run(1f);
        Near(Quaternion.Euler(100, 0, 0) * Vector3.forward, s.transform.localRotation * Vector3.forward);
        Engine.Run(1f);
        Near(Quaternion.Euler(80, 0, 0) * Vector3.forward, s.transform.localRotation * Vector3.forward);
    }

    [Fact]
    public void TimerFiresItsLoopCountThenStops()
    {
        Engine.Reset();
        int fired = 0;
        var timer = Make<BhvTimer>(b => { b.targetTime = 0.5f; b.targetLoop = 3; b.OnTimeEvents.AddListener(() => fired++); });
        Engine.Run(2f, 0.125f);
        Assert.Equal(3, fired);
        Assert.False(timer.isRunning);
        timer.StartTimer(0.25f, 0);
        Engine.Run(1f, 0.125f);
        Assert.Equal(7, fired);
        timer.StopTimer();
        Engine.Run(1f, 0.125f);
        Assert.Equal(7, fired);
        timer.StartTimer(0.5f);
        Engine.Run(0.375f, 0.125f);
        timer.StopTimer();
        timer.StartTimer(0.5f);
        Engine.Run(0.25f, 0.125f);
        Assert.Equal(7, fired);
    }

    [Fact]
    public void UVLooperScrollsAtItsSpeed()
    {
        Engine.Reset();
        var looper = Make<UVLooper>(u => { u.uvSpeed = new Vector2(0.5f, -1); u.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material("road"); });
        Engine.Run(2f);
        var offset = looper.GetComponent<Renderer>().material.mainTextureOffset;
        Near(new Vector3(1, -2, 0), new Vector3(offset.x, offset.y, 0));
    }

    [Fact]
    public void FPSWatcherAveragesFramesOverItsInterval()
    {
        Engine.Reset();
        Make<FPSWatcher>();
        Assert.Equal(60, Application.targetFrameRate);
        Engine.Run(1f, 1f / 30);
        Assert.Equal(30f, FPSWatcher.f_Fps, 0);
    }

    [Fact]
    public void SpeedUpFloorBoostsOnlyThePlayer()
    {
        Engine.Reset();
        Area<SpeedUpFloor>(f => f.speedTime = 0.5f);
        var player = Body("Player", new Vector3(0, 0, -10));
        var other = Body("Block", Vector3.zero);
        Engine.Step(0.1f);
        player.transform.position = Vector3.zero;
        Engine.Step(0.1f);
        Assert.Equal(new[] { "speed 0.5" }, player.got);
        Assert.Empty(other.got);
    }

    [Fact]
    public void GravityAreaSetsRatioAndRestoresOneOnExit()
    {
        Engine.Reset();
        Area<GameEffectArea>(a => { a.type = GameEffectArea.EFFECT_TYPE.GRAVITY; a.effectRatio = -0.5f; });
        var player = Body("Player", Vector3.zero);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "gravity -0.5" }, player.got);
        player.transform.position = new Vector3(0, 0, 10);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "gravity -0.5", "gravity 1" }, player.got);
    }

    [Fact]
    public void SlowMotionAreaSlowsTimeWhileThePlayerIsInside()
    {
        Engine.Reset();
        Area<GameEffectArea>(a => a.type = GameEffectArea.EFFECT_TYPE.SLOW_DOWN);
        var player = Body("Player", Vector3.zero);
        Engine.Step(0.1f);
        Assert.Equal(0.3f, Time.timeScale);
        player.transform.position = new Vector3(0, 0, 10);
        Engine.Step(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(player.got);
    }
}

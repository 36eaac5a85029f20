// Launch, a run from start to end, the leaderboard and the ads, played through the example's scene and
// commands, then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test launches its own game through Play.Start, which clears the game's statics first, so
/// no test relies on another's leftovers; the static helpers below always act on the current
/// launch.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Read on every access rather than cached, because each launch clears the game's statics and
    /// the instance here belongs to the current one.
    /// </summary>
    static GameManager Manager
    {
        get { return GameManager.instance; }
    }

    /// <summary>
    /// World position of the player's transform; tests compare z for forward progress and x for
    /// steering.
    /// </summary>
    static Vector3 Wheel
    {
        get { return Manager.player.position; }
    }

    static string[] Pieces()
    {
        // Enumerating a Transform yields its direct children in sibling order, so callers can
        // check the opening sequence of track pieces by joining these names.
        return MapGenerator.Instance.transform.Cast<Transform>().Select(t => t.name).ToArray();
    }

    static int Count(Play play, string line)
    {
        // Counts exact matches only, so lines carrying extra text are not included.
        return play.Log.Count(l => l == line);
    }

    /// <summary>Starts the run and waits until the wheel rolls.</summary>
    static Play Run(string prefs)
    {
        var play = Play.Start(prefs);
        // One second lets the home screen come up; the game reaches PLAYING only some time after
        // the start click, and StartRunsTheWheelBehindTheCamera finds it there by 1.5 s, so 1.2 s
        // suffices here.
        play.Do("wait 1", "click start", "wait 1.2");
        Assert.Equal(GameManager.GAME_STATE.PLAYING, Manager.state);
        return play;
    }

    /// <summary>Moves the finish line just ahead of the wheel.</summary>
    static void FinishAhead()
    {
        // Three units ahead and one up, so the run reaches the finish almost at once, long before
        // enough blocks are smashed.
        Object.FindObjectOfType<CollideGameEnd>().transform.position = Wheel + new Vector3(0f, 1f, 3f);
    }

    /// <summary>A static box ahead of the wheel, its near face dz in front.</summary>
    static void BoxAhead(float dz, string tag)
    {
        var box = new GameObject("box");
        box.tag = tag;
        // Twelve wide to span the track and one deep, so the near face sits half a unit in front
        // of the centre.
        box.AddComponent<BoxCollider>().size = new Vector3(12f, 4f, 1f);
        // The centre goes at dz + 0.5; with dz = 2 the centre is 2.5 ahead and the near face 2
        // ahead of the wheel.
        box.transform.position = Wheel + new Vector3(0f, 1f, dz + 0.5f);
    }

    [Fact]
    public void LaunchShowsSavedLevelAndBuildsItsTrack()
    {
        // Spaces become line breaks in the preferences file, one saved value per line.
        var play = Play.Start("levels=15 coins=300 keys=1");
        // The scene transition is up right at launch and must be gone again after the three-second
        // wait.
        Assert.True(SceneTransitionCtrl.Instance.gameObject.activeSelf);
        play.Do("wait 3");
        var home = Object.FindObjectOfType<MHomeCtrl>();
        Assert.Contains("levelText: 15", play.Screen());
        Assert.Contains("gold: 300", play.Screen());
        Assert.True(home.levelText.transform.Find("boss").gameObject.activeSelf);
        Assert.True(home.bossEffect.activeSelf);
        Assert.Equal(1, home.keyGroup.index);
        // Both the floor colour and the skybox tint must match one skin entry, so colours taken
        // from two different skins fail.
        Assert.Contains(Prefabs.SceneSkins.skins, s => s.floorColor == Prefabs.FloorMaterial.color && s.skyTintColor == RenderSettings.skybox.GetColor("_Tint"));
        Assert.Equal(3, MapGenerator.Instance.GetComponentsInChildren<CollideTurn>().Length);
        Assert.Single(MapGenerator.Instance.GetComponentsInChildren<GameItemKey>());
        // The target is drawn between half of pointMax and one less than pointMax, both ends
        // included.
        Assert.InRange(Manager.pointTarget, Manager.pointMax / 2, Manager.pointMax - 1);
        Assert.Equal("0/" + Manager.pointTarget, Object.FindObjectOfType<TargetNumberCtrl>().textMesh.text);
        Assert.False(SceneTransitionCtrl.Instance.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("levels=1", "MapStart TutorialDrag MapGoal", 0)]
    [InlineData("levels=10", "MapStart MapGoal TutorialDanger", 2)]
    [InlineData("levels=2 keys=3", "MapStart MapGoal UnitSmallRoom", 1)]
    public void TutorialsAndFullKeyBarPlaceNoKey(string prefs, string opening, int turns)
    {
        Play.Start(prefs).Do("wait 1");
        // Only the opening pieces are checked; the rest of the track may vary.
        Assert.StartsWith(opening, string.Join(" ", Pieces()));
        // Expected turns: none at level 1, two at level 10, one at level 2 with a full key bar.
        Assert.Equal(turns, MapGenerator.Instance.GetComponentsInChildren<CollideTurn>().Length);
        Assert.Empty(MapGenerator.Instance.GetComponentsInChildren<GameItemKey>());
    }

    [Fact]
    public void StartRunsTheWheelBehindTheCamera()
    {
        var play = Play.Start("levels=4");
        play.Do("wait 1", "click start", "wait 0.5");
        var screen = play.Screen();
        Assert.Contains("[GameWindow]", screen);
        Assert.Contains("nowLevel: 4", screen);
        Assert.Contains("nextLevel: 5", screen);
        // Level start is logged for analytics with the saved level, 4 here.
        Assert.Contains(play.Log, l => l.StartsWith("[analytics] LevelStart 4"));
        play.Do("wait 1");
        Assert.Equal(GameManager.GAME_STATE.PLAYING, Manager.state);
        float z = Wheel.z;
        play.Do("wait 1");
        // At full roll the wheel covers 10 to 14 units per second.
        Assert.InRange(Wheel.z - z, 10f, 14f);
        var camera = Camera.main.transform.position;
        // Precision 1 compares after rounding to one decimal place, so the camera stays centred on
        // the wheel's x.
        Assert.Equal(Wheel.x, camera.x, 1);
        // The camera sits 14 to 17 above and 15 to 22 behind the wheel.
        Assert.InRange(camera.y - Wheel.y, 14f, 17f);
        Assert.InRange(Wheel.z - camera.z, 15f, 22f);
        play.Do("wait 1");
        // Over the next second the camera advances 10 to 14 units, keeping pace with the wheel.
        Assert.InRange(Camera.main.transform.position.z - camera.z, 10f, 14f);
    }

    static Transform Room(string name)
    {
        // First throws if no piece has that name, so a missing room fails the test at once.
        return MapGenerator.Instance.transform.Cast<Transform>().First(t => t.name == name);
    }

    [Fact]
    public void DragSteersThroughTheRoomsAndTurnPointTurns()
    {
        var play = Run("levels=3");
        var room = Room("BEasy1");
        play.Do("drag -60");
        // A drag of -60 puts the wheel between -3.5 and -2 on x, a lane that runs into the room's
        // obstacles.
        Assert.InRange(Wheel.x, -3.5f, -2f);
        float z = Wheel.z;
        play.Do("wait 1");
        float before = Wheel.z - z;
        // Sixteen units before the room; the short wait lets it settle before speed is measured
        // again.
        Manager.player.position = new Vector3(Wheel.x, Wheel.y, room.position.z - 16f);
        play.Do("wait 0.1");
        z = Wheel.z;
        play.Do("wait 1");
        // Inside the room the wheel covers only 40 to 60 percent of the distance it covered on
        // open track.
        Assert.InRange(Wheel.z - z, before * 0.4f, before * 0.6f);
        play.Do("wait 2");
        z = Wheel.z;
        play.Do("wait 1");
        // Two more seconds in, the wheel has stopped: z is unchanged to two decimals.
        Assert.Equal(z, Wheel.z, 2);
        var glass = room.Find("blocksGlass").GetComponentsInChildren<Rigidbody>();
        // The glass blocks stay fully frozen while the wheel is stuck and are released once it
        // steers out.
        Assert.All(glass, b => Assert.Equal(RigidbodyConstraints.FreezeAll, b.constraints));
        int points = Manager.point;
        play.Do("drag 40", "wait 1");
        Assert.True(Wheel.z > room.position.z + 6f);
        Assert.All(glass, b => Assert.Equal(RigidbodyConstraints.None, b.constraints));
        Assert.True(Manager.point > points);

        var turn = MapGenerator.Instance.GetComponentInChildren<CollideTurn>().transform;
        // Yaw is nudged down by 0.001 degrees before the wheel arrives; the heading check below
        // still compares to one decimal.
        turn.rotation = Quaternion.Euler(0f, turn.eulerAngles.y - 0.001f, 0f);
        Manager.player.position = new Vector3(Wheel.x, Wheel.y, turn.position.z - 3f);
        play.Do("wait 1.5");
        Assert.Equal(turn.eulerAngles.y, Manager.player.eulerAngles.y, 1);
        var at = Wheel;
        play.Do("wait 0.5");
        // After turning, the wheel moves 5 to 7 units along x in half a second while z holds, so
        // it now travels sideways.
        Assert.InRange(Wheel.x - at.x, 5f, 7f);
        Assert.Equal(at.z, Wheel.z, 1);
    }

    /// <summary>A press or release on a frame with no physics step still starts or ends the drag.</summary>
    [Fact]
    public void TapsBetweenPhysicsStepsStartAFreshDrag()
    {
        var play = Run("levels=2");
        play.Do("drag 60", "wait 1");
        float x = Wheel.x;
        foreach (var at in new[] { 540f, 200f })
        {
            // Each press lands on its own 0.001 s step and so does its release; if either were
            // lost, moving the pointer from 540 to 200 would read as one long drag and shift the
            // wheel.
            Input.mousePosition = new Vector3(at, 960f, 0f);
            Input.SetMouseButton(true);
            Engine.Step(0.001f);
            play.Do("wait 0.5");
            Input.SetMouseButton(false);
            Engine.Step(0.001f);
        }
        // x must stay where the earlier drag left it, to one decimal.
        Assert.Equal(x, Wheel.x, 1);
    }

    [Fact]
    public void HitBlocksPayTheirPoints()
    {
        var play = Run("levels=2");
        // Two awards of 5 and 7 must total 12 after 0.2 s.
        Manager.GetBlockScore(Wheel, 5);
        Manager.GetBlockScore(Wheel, 7);
        play.Do("wait 0.2");
        Assert.Equal(12, Manager.point);
        play.Do("wait 4");
        // Over the next four seconds, blocks hit on the track add more, shown as ": +" pop-ups.
        Assert.True(Manager.point > 12);
        Assert.Contains(": +", play.Screen());
        Assert.Equal(Manager.point + "/" + Manager.pointTarget, Object.FindObjectOfType<TargetNumberCtrl>().textMesh.text);
    }

    [Fact]
    public void DrivingThroughTheKeyAddsOne()
    {
        var play = Run("levels=2 keys=1");
        // The key goes four units ahead and slightly raised, in the wheel's path.
        Object.FindObjectOfType<GameItemKey>().transform.position = Wheel + new Vector3(0f, 0.3f, 4f);
        play.Do("wait 0.5");
        // The key is not yet counted at 0.5 s but is by 1.5 s, and the key bar moves to the new
        // total.
        Assert.Equal(1, GameData.Instance.keys);
        play.Do("wait 1");
        Assert.Equal(2, GameData.Instance.keys);
        Assert.Equal(2, Object.FindObjectOfType<MGameUICtrl>().keyGroups.index);
    }

    [Fact]
    public void FinishAtTargetWinsAndSavesNextLevel()
    {
        var play = Run("levels=2");
        // Left alone, a level 2 run reaches its target and wins within twenty seconds.
        play.Do("wait 20");
        Assert.Contains("[FinishWindow]", play.Screen());
        Assert.Contains("levels=3", File.ReadAllLines(PlayerPrefs.FilePath));
        // The reported score is the next level, 3, the same value saved to preferences.
        Assert.Contains("[social] score 3 reported to grp.wclevels", play.Log);
    }

    [Theory]
    [InlineData("short", "Not enough blocks smashed!")]
    [InlineData("fall", "You fell off the track!")]
    public void RunEndingShortOrFallingFailsWithItsReason(string how, string reason)
    {
        var play = Run("levels=3");
        if (how == "short")
        {
            FinishAhead();
        }
        else
        {
            // Three hundred units ahead leaves the wheel past the end of the track, so it falls.
            Manager.player.position = Wheel + new Vector3(0f, 0f, 300f);
        }
        play.Do("wait 4");
        Assert.Contains("[FailWindow]", play.Screen());
        Assert.Contains("reason: " + reason, play.Screen());
    }

    [Fact]
    public void DangerBlockPausesThenFails()
    {
        var play = Run("levels=3");
        BoxAhead(2f, "Danger");
        play.Do("wait 1");
        // A danger hit first pauses the game without the fail window, which appears within three
        // more seconds.
        Assert.Equal(GameManager.GAME_STATE.PAUSE, Manager.state);
        Assert.DoesNotContain("[FailWindow]", play.Screen());
        play.Do("wait 3");
        Assert.Contains("reason: You hit a danger block!", play.Screen());
    }

    [Fact]
    public void RetryReloadsTheSceneBehindFullScreenAd()
    {
        var play = Run("levels=3");
        FinishAhead();
        play.Do("wait 3");
        // The failed run shows one full-screen ad and the retry shows another before the home
        // screen.
        Assert.Equal(1, Count(play, "[ad] full-screen shown"));
        play.Do("click retry", "wait 3");
        Assert.Equal(2, Count(play, "[ad] full-screen shown"));
        Assert.StartsWith("[HomeWindow]", play.Screen());
        // A failed run keeps the level at 3.
        Assert.Contains("state=HOME level=3", play.Screen());
        Assert.False(SceneTransitionCtrl.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void LeaderboardShowsReportedLevel()
    {
        var play = Play.Start("levels=1");
        Assert.Contains("[social] signed in as Player", play.Log);
        play.Do("wait 1", "click rank");
        // The board is empty until a run has reported a score.
        Assert.Contains("[social] leaderboard: no scores", play.Log);
        play.Do("click start", "wait 20", "click cancel", "wait 3", "click rank");
        // Winning level 1 reports 2, the next level, as the leaderboard entry.
        Assert.Contains("[social] leaderboard grp.wclevels: 2", play.Log);
    }

    [Fact]
    public void BannerShowsOnlyWhileHome()
    {
        var play = Play.Start();
        play.Do("wait 1");
        // Of the ad lines, only the most recent counts: shown on the home screen, hidden once the
        // start click is handled.
        Assert.Equal("[ad] banner shown", play.Log.Last(l => l.StartsWith("[ad]")));
        play.Do("click start");
        Assert.Equal("[ad] banner hidden", play.Log.Last(l => l.StartsWith("[ad]")));
    }

    [Fact]
    public void TwoFailedGoalsLowerTheTarget()
    {
        var play = Play.Start("levels=3");
        var targets = new int[3];
        for (int i = 0; i < 3; i++)
        {
            play.Do("wait 1");
            // The target is read on the home screen before each attempt; every attempt fails by
            // finishing short, then retries.
            targets[i] = Manager.pointTarget;
            play.Do("click start", "wait 1.2");
            FinishAhead();
            play.Do("wait 3", "click retry", "wait 3");
        }
        Assert.Equal(targets[0], targets[1]);
        // The second attempt keeps the first target and the third gets a lower one, so the cut
        // follows two failures.
        Assert.True(targets[2] < targets[1]);
    }

    [Fact]
    public void WheelStopsShortOfWallAheadOnlyWhenSteeredIntoIt()
    {
        var play = Run("levels=3");
        // Half a unit before the wall's centre; the test treats this as the wall's near side.
        float wall = Room("BEasy1").Find("wall").position.z - 0.5f;
        Manager.player.position = new Vector3(Wheel.x, Wheel.y, wall - 4f);
        play.Do("wait 1");
        // In the starting lane, the wheel passes more than four units beyond the wall within a
        // second.
        Assert.True(Wheel.z > wall + 4f);
        play.Do("drag -60");
        Manager.player.position = new Vector3(Wheel.x, Wheel.y, wall - 4f);
        play.Do("wait 1");
        // Steered into the wall's lane, it stops 1.5 to 2 units short of the wall.
        Assert.InRange(wall - Wheel.z, 1.5f, 2f);
    }
}

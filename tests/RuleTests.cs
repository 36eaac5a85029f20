// The rules the game rests on: level probabilities, saved progress, the map editor's command string,
// the level-seeded track and the room table.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test first calls Play.Start, which takes space-separated key=value pairs such as "levels=4
/// keys=3" and sets up that state before any assertion runs.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Prints a piece as its name without "(Clone)", its local x,z as whole numbers, then its y
    /// rotation. The invariant culture keeps the strings the same on any machine locale, e.g.
    /// "MapUnit1 -6,6 270".
    /// </summary>
    static string Piece(Transform t)
    {
        return FormattableString.Invariant($"{t.name.Replace("(Clone)", "")} {t.localPosition.x:0},{t.localPosition.z:0} {t.eulerAngles.y:0}");
    }

    /// <summary>
    /// Adds " danger" only for a piece whose child named danger is itself active, so two tracks
    /// match only when their danger placement matches too.
    /// </summary>
    static string Track()
    {
        return string.Join(" | ", GameObject.Find("MapGenerator").transform.Cast<Transform>()
            .Select(c => Piece(c) + (c.Find("danger") && c.Find("danger").gameObject.activeSelf ? " danger" : "")));
    }

    /// <summary>
    /// The command is assigned before GenerateStart so that call lays it out; the returned
    /// transform's children are the laid pieces, in order.
    /// </summary>
    static Transform Generate(string command)
    {
        MapGeneratorOld.Instance.baseGeneratorCommand = command;
        MapGeneratorOld.Instance.GenerateStart();
        return MapGeneratorOld.Instance.transform;
    }

    /// <summary>
    /// Counts the children named Block*, then lists each distinct kind with its local x to one
    /// decimal. Trim drops the trailing space when there are none, so an empty floor reads "0".
    /// </summary>
    static string Blocks(Transform piece)
    {
        var blocks = piece.Cast<Transform>().Where(b => b.name.StartsWith("Block")).ToList();
        return (blocks.Count + " " + string.Join(",", blocks.Select(b => FormattableString.Invariant($"{b.name.Replace("(Clone)", "")}@{b.localPosition.x:0.0}")).Distinct())).Trim();
    }

    [Fact]
    public void LevelTargetShareRisesWithLevelUpToItsCap()
    {
        Play.Start();
        Assert.Equal(0.73, GameConfig.GetLevelCodProbability(3), 3);
        Assert.Equal(0.85, GameConfig.GetLevelCodProbability(5), 3);
        // Level 21 is expected at 0.9, the cap that the level-5 value of 0.85 is still below.
        Assert.Equal(0.9, GameConfig.GetLevelCodProbability(21), 3);
    }

    /// <summary>
    /// Each row places a roll near that level's cut-off: level 41 with 0.65 shows danger, while
    /// level 51 with 0.72 does not.
    /// </summary>
    [Theory]
    [InlineData(10, 0f, true)]
    [InlineData(11, 0.5f, true)]
    [InlineData(16, 0.52f, false)]
    [InlineData(20, 0.58f, false)]
    [InlineData(31, 0.6f, false)]
    [InlineData(41, 0.65f, false)]
    [InlineData(51, 0.72f, true)]
    public void DangerBlocksShowMoreOftenAtHigherLevels(int level, float roll, bool noDanger)
    {
        Play.Start("levels=" + level);
        Assert.Equal(noDanger, GameConfig.CheckLevelNoDanger(level, roll));
    }

    [Fact]
    public void ProgressSkinsAndSettingsRoundTripThroughPreferences()
    {
        Play.Start("levels=7 coins=1234 selectSkin=1 skins=0101 settingSound=0");
        var data = GameData.Instance;
        // With skins=0101, skins 0 and 3 read as unlocked and skin 2 as locked; vibrate reads true
        // although the command never set it.
        Assert.True(data.IsSkinUnlock(0) && data.IsSkinUnlock(3) && data.settingVibrate);
        Assert.False(data.IsSkinUnlock(2) || data.IsSkinUnlock(128) || data.settingSound);
        // Skin 3 is already unlocked, so the selection stays at 1; unlocking the new skin 5 later
        // makes it the selected one.
        data.UnlockSkin(3);
        Assert.Equal(1, data.selectSkin);
        data.UnlockSkin(5);
        (data.levels, data.coins, data.keys, data.cubes, data.settingSound, data.settingVibrate) = (8, 99, 2, 50, true, false);
        data.SaveGameData();

        // The saved preference file is read back with newlines turned into spaces, giving the same
        // key=value form Play.Start accepts.
        Play.Start(File.ReadAllText(PlayerPrefs.FilePath).Replace('\n', ' '));
        data = GameData.Instance;
        Assert.Equal((8, 99, 2, 50, 5), (data.levels, data.coins, data.keys, data.cubes, data.selectSkin));
        Assert.True(data.IsSkinUnlock(5) && data.IsSkinUnlock(3) && data.settingSound);
        Assert.False(data.IsSkinUnlock(4) || data.settingVibrate);
    }

    [Fact]
    public void CommandLaysTurnsSizesJumpsAndRushInOrder()
    {
        Play.Start("levels=4 keys=3");
        // Each dot-separated token lays pieces in order. The heading goes to 270 after L and to 90
        // after the two R turns. Two unit pieces appear where the command has the single token 3.
        var pieces = Generate("S.L.3.R.R.8.J.JJ.U.*.E").Cast<Transform>().Select(Piece);
        Assert.Equal("MapStartOld 0,0 0 | MapTurnOld4 0,6 0 | MapUnit1 -6,6 270 | MapUnit2 -15,6 270 | MapTurnOld8 -24,6 0"
            + " | MapTurnOld6 -24,12 0 | MapUnit8 3,12 90 | MapJumper6 30,12 90 | MapUnit2 63,12 90 | MapJumper12 72,12 90"
            + " | MapUnit4 147,12 90 | MapRush 162,12 90 | MapUnit8 189,12 90 | MapFinalOld 219,12 90", string.Join(" | ", pieces));
    }

    [Fact]
    public void TagsChooseTheBlocksOfEachFloor()
    {
        Play.Start("levels=4 keys=3");
        // Floors are expected in order: keep repeats the previous tag, crowd doubles the count to
        // 8, and left or right sets x to -2.0 or 1.7. The last untagged floor after the override
        // floor keeps its glass blocks.
        var floors = Generate("S.4<stone,3x3,left>.4<keep>.4<glass,5x5,right,crowd>.4.4<empty>.4<default>.4<glass,3x3,left,crowd,override>.4.E")
            .Cast<Transform>().Where(p => p.name.StartsWith("MapUnit4"));
        // Floors 3 and 5 (untagged and default) carry no fixed block kind, so only their counts
        // are compared.
        Assert.Equal("4 Block3x3Stone@-2.0 | 4 Block3x3Stone@-2.0 | 8 Block5x5Glass@1.7 | 4 | 0 | 4 | 8 Block3x3Glass@-2.0 | 8 Block3x3Glass@-2.0",
            string.Join(" | ", floors.Select(Blocks).Select((b, i) => i == 3 || i == 5 ? b.Split(' ')[0] : b)));
    }

    [Fact]
    public void UntaggedFloorsHoldBlocksAndDrawEveryUnitType()
    {
        var play = Play.Start("levels=4 keys=3");
        var floors = Generate("S" + string.Concat(Enumerable.Repeat(".1", 40)) + ".E").Cast<Transform>().Where(p => p.name.StartsWith("MapUnit1"));
        Assert.All(floors, f => Assert.StartsWith("1 Block", Blocks(f)));
        // Skip(1) leaves out the first enum value. Every other unit type must appear in some log
        // line followed by that message.
        Assert.All(Enum.GetNames(typeof(MapUnitData.UnitType)).Skip(1), type => Assert.Contains(play.Log, l => l.Contains(type + "未找配置资源")));
    }

    [Fact]
    public void SeedCommandFixesTheBlocksWhateverTheLevel()
    {
        string BlocksAt(int level, int seed)
        {
            Play.Start("levels=" + level + " keys=3");
            return string.Join(" | ", Generate("S.SEED<" + seed + ">.8<half>.E").Cast<Transform>().Select(p => Piece(p) + " " + Blocks(p)));
        }
        string first = BlocksAt(3, 7);
        // This check stops the equality below from passing on two empty layouts.
        Assert.Contains("Block", first);
        Assert.Equal(first, BlocksAt(4, 7));
        Assert.NotEqual(first, BlocksAt(3, 8));
    }

    [Fact]
    public void SameLevelLaysTheSameTrack()
    {
        string TrackAt(int level)
        {
            // The short wait lets the level lay its track before Track reads it.
            Play.Start("levels=" + level + " keys=3").Do("wait 0.1");
            return Track();
        }
        string first = TrackAt(12);
        Assert.Equal(first, TrackAt(12));
        Assert.NotEqual(first, TrackAt(13));
    }

    [Fact]
    public void UnknownUnitTypeLogsAnErrorAndFallsBackToUnit()
    {
        var play = Play.Start();
        var data = ScriptableObject.CreateInstance<MapUnitData>();
        Assert.Equal(MapUnitData.UnitType.ramp, data.StringConvertToEnum("ramp"));
        Assert.DoesNotContain(play.Log, l => l.StartsWith("[error]"));
        Assert.Equal(MapUnitData.UnitType.unit, data.StringConvertToEnum("lava"));
        // Only an unknown name logs an error, and the error names the input.
        Assert.Contains(play.Log, l => l.StartsWith("[error]") && l.Contains("lava"));
    }

    [Fact]
    public void RoomTableFiltersRoomsByLevelAndSetsTheirTargetShare()
    {
        var play = Play.Start("levels=3 keys=3");
        play.Do("wait 0.1");
        Assert.Contains("可用小房间总数2/3", play.Log);
        Assert.Contains("可用大房间总数2/3", play.Log);
        Assert.DoesNotContain("Easy3", Track());
        // Dividing by the level's base probability checks that the stored pass condition is that
        // probability scaled into 0.62 to 0.72.
        Assert.InRange(GameManager.instance.passLevelCondition / GameConfig.GetLevelCodProbability(3), 0.62f, 0.72f);
    }
}

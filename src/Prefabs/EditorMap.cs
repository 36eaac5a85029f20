// The map editor's assets for MapGeneratorOld (not in the repository): unit floors of 1, 2, 4 and 8
// grids, the blocks it scatters on them, start, finish, turn floors, jumpers and the rush piece.
// Its grid is 6: a piece of grid g is g*6 long and 6 wide. A block's name says its size in half
// units, width x height (3x5: 1.5 wide, 2.5 high); its pivot is its bottom centre.
using UnityEngine;

public static partial class Prefabs
{
    const float OldGrid = 6f;

    public static MapUnitData MapUnit1
    {
        get { return Get("MapUnit1", () => UnitData(1)); }
    }

    public static MapUnitData MapUnit2
    {
        get { return Get("MapUnit2", () => UnitData(2)); }
    }

    public static MapUnitData MapUnit4
    {
        get { return Get("MapUnit4", () => UnitData(4)); }
    }

    public static MapUnitData MapUnit8
    {
        get { return Get("MapUnit8", () => UnitData(8)); }
    }

    /// <summary>Unit data of that size: the plain unit floor; the other kinds are left empty (the
    /// generator falls back to the unit for them).</summary>
    static MapUnitData UnitData(int size)
    {
        var data = ScriptableObject.CreateInstance<MapUnitData>();
        data.name = "MapUnit" + size + "Data";
        data.unitSize = size;
        var unit = Node("MapUnit" + size);
        LevelFloor(unit.transform, OldGrid, size * OldGrid, true);
        // One spawn point over the whole floor: the generator puts a block every 6 units of its z scale.
        SpawnPoints(unit.transform, OldGrid, size * OldGrid, 1);
        data.unit = unit;
        var none = new GameObject[0];
        data.jump = none;
        data.bridge = none;
        data.ramp = none;
        data.move = none;
        data.ball = none;
        data.room = none;
        data.hole = none;
        data.narrow = none;
        return data;
    }

    public static MapBlocksData MapBlocks
    {
        get
        {
            return Get("MapBlocks", () =>
            {
                var data = ScriptableObject.CreateInstance<MapBlocksData>();
                data.blockSize3x3 = BlockSet("3x3", 1, 1, new Vector3(1.5f, 1.5f, 1.5f));
                data.blockSize3x5 = BlockSet("3x5", 1, 2, new Vector3(1.5f, 1.25f, 1.5f));
                data.blockSize5x5 = BlockSet("5x5", 2, 2, new Vector3(1.2f, 1.25f, 1.25f));
                data.blockSize12x5 = BlockSet("12x5", 4, 2, new Vector3(1.45f, 1.25f, 1f));
                data.block3x3x3 = new[] { OldBlock("Block3x3x3", "Stone", 1, 1, new Vector3(1.5f, 1.5f, 1.5f)) };
                data.dangerUnit1 = new[] { data.blockSize3x3.danger };
                data.dangerUnit2 = new[] { data.blockSize3x5.danger };
                return data;
            });
        }
    }

    static MapBlocksData.Metrial BlockSet(string size, int across, int high, Vector3 cell)
    {
        return new MapBlocksData.Metrial
        {
            stone = OldBlock("Block" + size + "Stone", "Stone", across, high, cell),
            glass = OldBlock("Block" + size + "Glass", "Glass", across, high, cell),
            danger = OldBlock("Block" + size + "Danger", "Danger", across, high, cell),
        };
    }

    /// <summary>A block of across x high cells standing on its pivot. Stone and glass cells are
    /// Blocks with a Rigidbody held in place until hit; danger cells are static Danger boxes.</summary>
    static GameObject OldBlock(string name, string kind, int across, int high, Vector3 cell)
    {
        var root = Node(name);
        float gap = 0.05f;
        for (int i = 0; i < across; i++)
        {
            float x = (i - (across - 1) / 2f) * (cell.x + gap);
            for (int j = 0; j < high; j++)
            {
                float y = j * cell.y;
                if (kind == "Danger")
                {
                    Box("Danger", root.transform, new Vector3(x, y + cell.y / 2f, 0f), cell, DangerMat, "Danger");
                }
                else
                {
                    BlockCube(root.transform, kind == "Glass", x, 0f, cell, y).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                }
            }
        }
        return root;
    }

    public static GameObject MapStartOld
    {
        get { return Get("MapStartOld", () => StartPiece("MapStartOld", OldGrid, OldGrid, 0)); }
    }

    /// <summary>The old finish, grid 2 (12 long).</summary>
    public static GameObject MapFinalOld
    {
        get { return Get("MapFinalOld", () => FinishPiece("MapFinalOld", OldGrid, 2 * OldGrid, 0)); }
    }

    public static GameObject MapTurnOld2
    {
        get { return Get("MapTurnOld2", () => TurnPiece("MapTurnOld2", OldGrid, 180f, 0)); }
    }

    public static GameObject MapTurnOld4
    {
        get { return Get("MapTurnOld4", () => TurnPiece("MapTurnOld4", OldGrid, 270f, 0)); }
    }

    public static GameObject MapTurnOld6
    {
        get { return Get("MapTurnOld6", () => TurnPiece("MapTurnOld6", OldGrid, 90f, 0)); }
    }

    public static GameObject MapTurnOld8
    {
        get { return Get("MapTurnOld8", () => TurnPiece("MapTurnOld8", OldGrid, 0f, 0)); }
    }

    /// <summary>U: a floor with a speed-up pad across it.</summary>
    public static GameObject MapRush
    {
        get
        {
            return Get("MapRush", () =>
            {
                var piece = Node("MapRush");
                LevelFloor(piece.transform, OldGrid, OldGrid, true);
                Add<SpeedUpFloor>(TriggerBox("speedUp", piece.transform, new Vector3(0f, 0.25f, 0f), new Vector3(OldGrid - 1f, 0.5f, 4f), true)).speedTime = 1f;
                return piece;
            });
        }
    }

    /// <summary>J: a launch over the 24-unit gap the generator leaves after it.</summary>
    public static GameObject MapJumper6
    {
        get { return Get("MapJumper6", () => Jumper("MapJumper6", 0f)); }
    }

    /// <summary>JJ: the same launch, then low gravity over the 60-unit gap and a boost ring halfway.</summary>
    public static GameObject MapJumper12
    {
        get { return Get("MapJumper12", () => Jumper("MapJumper12", 60f)); }
    }

    /// <summary>A jumper: a speed-up pad, then an area lifting the wheel (negative gravity) to the
    /// end of the piece; for a long gap, a low-gravity area over it and a boost ring halfway.</summary>
    static GameObject Jumper(string name, float gap)
    {
        var piece = Node(name);
        var t = piece.transform;
        float half = OldGrid / 2f;
        LevelFloor(t, OldGrid, OldGrid, true);
        Add<SpeedUpFloor>(TriggerBox("speedUp", t, new Vector3(0f, 0.25f, -half + 1f), new Vector3(OldGrid - 1f, 0.5f, 2f), true)).speedTime = 1f;
        GravityArea(t, "lift", -1f, half, -2f);
        if (gap > 0f)
        {
            // Starts more than a wheel's length and a step past the lift, so that leaving the
            // lift (back to normal gravity) comes before entering it.
            GravityArea(t, "glide", half + 3.5f, half + gap, 0.3f);
            Add<SpeedUpFloor>(TriggerBox("boost", t, new Vector3(0f, 20f, half + gap / 2f), new Vector3(OldGrid, 40f, 1f))).speedTime = 1f;
        }
        return piece;
    }

    static void GravityArea(Transform piece, string name, float fromZ, float toZ, float ratio)
    {
        var area = Add<GameEffectArea>(TriggerBox(name, piece, new Vector3(0f, 15f, (fromZ + toZ) / 2f), new Vector3(OldGrid, 40f, toZ - fromZ)));
        area.type = GameEffectArea.EFFECT_TYPE.GRAVITY;
        area.effectRatio = ratio;
    }
}

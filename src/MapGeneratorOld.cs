/*
 * Builds a level track from a dot-separated command string, such as "S.8.R.4.E", by placing prefab
 * pieces end to end under this object. GenerateStart clears old children, picks the command
 * string, resets the placement cursor and seeds MyRandom from the level number. LoadMapData then
 * parses every segment into a CommandInfo and queues it, and GenerateMap runs the queue through
 * DoCommand. Each segment may carry "<a,b>" options, which SetExtraCommand folds into
 * lastExtraCommand before the piece is built; these options pick floor and block prefabs.
 * InstantiateSetParent places each piece ahead of the cursor and advances it, then
 * GenerateSpawnBlock scatters obstacle blocks over the piece's BlockSpawnPoint children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using SolrotixUtils;

public class MapGeneratorOld : MonoBehaviour
{
    [Header("===== 基础模块 =====")]
    public GameObject mapStart;
    public GameObject mapFinal;
    public GameObject mapRush;
    public GameObject text3D;
    public GameObject itemKey;

    [Header("=====  跳跃模块 =====")]
    public GameObject mapJumper6;
    public GameObject mapJumper12;

    [Header("===== 转向模块 =====")]
    public GameObject mapFloorTurn2;
    public GameObject mapFloorTurn4;
    public GameObject mapFloorTurn6;
    public GameObject mapFloorTurn8;

    /// <summary>
    /// Per-size floor sources; GenerateMapFloor picks from these by grid length 1, 2, 4 or 8 using
    /// the current options, and the jumper reuses their plain unit prefab as its landing.
    /// </summary>
    [Header("===== 特殊地形 =====")] public MapUnitData mapUnit1Data;
    public MapUnitData mapUnit2Data;
    public MapUnitData mapUnit4Data;
    public MapUnitData mapUnit8Data;
    [Header("===== 生成方块 =====")]
    public MapBlocksData mapBlocksData;

    [Header("===== 生成指令 =====")]
    [Multiline]
    public string baseGeneratorCommand = "S.1.2.3.4.8.R.1.2.3.4.8.E";

    [Header("===== 随机种子 ====")]
    public int lastGameSeed = 1205887;
    public bool MAP_DEBUG = true;

    private const char COMMAND_SPLIT = '.';
    /// <summary>
    /// Candidate grid lengths for the "*" command; one is drawn from MyRandom while the string is
    /// being parsed.
    /// </summary>
    private int[] BLOCK_SIZE = new[] {1, 2, 4, 8};
    /// <summary>
    /// World units per grid cell, so a piece of grid length g spans g * 6 units along the track.
    /// </summary>
    private const int BLOCK_BASE_SCALE = 6;

    public enum CommandType
    {
        MAP_START,
        MAP_FINAL,
        MAP_TURN,
        MAP_CREATE,
        MAP_JUMP,
        SYS_SEED,
        MAP_RUSH
    }

    /// <summary>
    /// One parsed segment. size is the floor grid length, the jump length (6 or 12), or the seed
    /// value, depending on type.
    /// </summary>
    public struct CommandInfo
    {
        public CommandType type;
        public int size;
        public DIRECTION dir;
        public string originText;
    }

    /// <summary>
    /// The order is clockwise seen from above (+x, -z, -x, +z), which GetNextForwardDirection
    /// relies on when it adds or subtracts one for a turn.
    /// </summary>
    public enum DIRECTION
    {
        RIGHT,
        DOWN,
        LEFT,
        UP
    }

    /// <summary>
    /// Options taken from a segment's angle brackets; GenerateMapFloor and GenerateSpawnBlock read
    /// them to choose prefabs and to place blocks.
    /// </summary>
    public struct ExtraCommand
    {
        public List<MapUnitData.UnitType> mapTypes;
        public List<MapBlocksData.MetrialType> blockTypes;
        public List<MapBlocksData.SizeType> blockSizes;
        public List<DIR_SIDE> generateSide;
        public bool genereateBlockInCurve;
        /// <summary>
        /// Chance, from 0 to 1, that a block slot is filled; 1 fills every slot without drawing a
        /// random number.
        /// </summary>
        public float generateFillPercentage;

        public bool generateCrowd;// 生成障碍块

        public bool noBlocks;
    }

    /// <summary>
    /// Options in force for the segment being executed; SetExtraCommand rebuilds this before each
    /// command runs.
    /// </summary>
    private ExtraCommand lastExtraCommand;
    /// <summary>
    /// What a segment with no options, or with "@" or "default", falls back to; the "override"
    /// option replaces it.
    /// </summary>
    private ExtraCommand defaultExtraCommand;

    /// <summary>
    /// Non-generic queue, so each CommandInfo is boxed on Enqueue and cast back in GenerateMap.
    /// </summary>
    private Queue commonQueue = new Queue();

    private DIRECTION forwardMapDir = DIRECTION.UP;
    /// <summary>
    /// Placement cursor in local space, kept at the center of the last grid cell laid. Starting one
    /// cell behind the origin puts a one-cell first piece exactly at (0,0,0).
    /// </summary>
    private Vector3 lastMapPos = new Vector3(0, 0, -BLOCK_BASE_SCALE);
    private string lastCommand;

    public enum DIR_SIDE
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    public struct SpawnPointData
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 size;
    }

    /// <summary>
    /// Spawn points of the most recently placed piece, in world space; the list is refilled for
    /// every piece that spawns blocks.
    /// </summary>
    private List<SpawnPointData> lastSpawnPointList = new List<SpawnPointData>();
    /// <summary>
    /// Once set, GenerateItemKey places no further keys.
    /// </summary>
    private bool hasGeneratedKey;

    public static MapGeneratorOld Instance;
    /// <summary>
    /// Makes the three block and map lists of both option sets before any command runs;
    /// generateSide is left null and is created on demand by CopyExtraCommand and SetExtraCommand.
    /// </summary>
    void Awake()
    {
        Instance = this;

        lastExtraCommand.blockSizes = new List<MapBlocksData.SizeType>();
        lastExtraCommand.blockTypes = new List<MapBlocksData.MetrialType>();
        lastExtraCommand.mapTypes = new List<MapUnitData.UnitType>();

        defaultExtraCommand.blockSizes = new List<MapBlocksData.SizeType>();
        defaultExtraCommand.blockTypes = new List<MapBlocksData.MetrialType>();
        defaultExtraCommand.mapTypes = new List<MapUnitData.UnitType>();
        lastExtraCommand.generateFillPercentage = 1;
        defaultExtraCommand.generateFillPercentage = 1;
    }

    void Start()
    {
        // Generation runs only while this component is enabled.
        if (!this.enabled)
            return;
        GenerateStart();
    }

    [ContextMenu("重置游戏")]
    public void GenerateStart()
    {
        // Removes pieces from an earlier run so that a reset rebuilds the track from scratch.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        if (MPopMapEditor.UseCustomMap)
        {
            var data = MPopMapEditor.LastSaveEditorData;
            // An empty saved map falls back to a start, two eight-cell floors and an end.
            if (data == "")
            {
                data = "S.8.8.E";
            }

            baseGeneratorCommand = data;
            print(baseGeneratorCommand);
        }

        lastMapPos = new Vector3(0, 0, -BLOCK_BASE_SCALE);
        forwardMapDir = DIRECTION.UP;
        GameManager.instance.pointMax = 0;
        // The seed depends only on the level, so the same level repeats its layout; for example
        // levels = 2 gives (2 + 1)^2 = 9.
        lastGameSeed = Mathf.FloorToInt(Mathf.Pow(GameData.Instance.levels + 1, 2));
        MyRandom.Instance.SetSeed(lastGameSeed);
        LoadMapData(baseGeneratorCommand);
        GenerateMap();

        // 定位到出生点
        GameStartPoint gameStartPoint = transform.GetComponentInChildren<GameStartPoint>();
        // Puts the player 2 units above the GameStartPoint found under the new pieces, which needs
        // the start prefab to contain one.
        GameManager.instance.playerCtrl.transform.position = gameStartPoint.transform.position + new Vector3(0, 2, 0);
    }

    /// <summary>
    /// Returns the first run of word characters or '*', dropping any "&lt;...&gt;" options; for
    /// example "8&lt;ramp,half&gt;" gives "8" and "SEED&lt;42&gt;" gives "SEED". With no match the
    /// result is an empty string.
    /// </summary>
    private string FilterExtraCommand(string command)
    {
        Regex originCommand = new Regex(@"(?<str>[\w*]+)");
        return originCommand.Match(command).Groups[0].ToString();
    }

    /// <summary>
    /// Takes the text between the first '&lt;' and the last '&gt;' and splits it on commas, for
    /// example "8&lt;ramp,half&gt;" gives ["ramp", "half"]. Items are not trimmed, so they have to
    /// be written without spaces.
    /// </summary>
    private List<string> GetExtraCommandList(string command)
    {
        Regex extraCommand = new Regex(@"\<(.*)\>");
        string strList = extraCommand.Match(command).Groups[1].ToString();
        if (extraCommand.IsMatch(command))
        {
            return new List<string>(strList.Split(','));
        }

        return new List<string>();
    }

    /// <summary>
    /// Snapshots every BlockSpawnPoint under the new piece and fills it with blocks. The previous
    /// piece's points are dropped first, so blocks only ever go on the piece just placed.
    /// </summary>
    private void PushLastSpawnPointsData(Transform trans)
    {
        lastSpawnPointList.Clear();

        var list = trans.GetComponentsInChildren<BlockSpawnPoint>();
        for (int i = 0; i < list.Length; i++)
        {
            // localScale is stored as the size, and its z component sets how many block slots
            // GenerateSpawnBlock lays along the point.
            var data = new SpawnPointData
                {size = list[i].transform.localScale, position = list[i].transform.position, rotation = list[i].transform.rotation};
            lastSpawnPointList.Add(data);
        }

        GenerateSpawnBlock(trans);
    }

    /// <summary>
    /// Unit vector for a direction on the ground plane: UP is +z, RIGHT is +x.
    /// </summary>
    private Vector3 GetDirectionToVector(DIRECTION dir)
    {
        Vector3 v = new Vector3();

        switch (dir)
        {
            case DIRECTION.UP:
                v.x = 0;
                v.y = 0;
                v.z = 1;
                break;

            case DIRECTION.DOWN:
                v.x = 0;
                v.y = 0;
                v.z = -1;
                break;

            case DIRECTION.LEFT:
                v.x = -1;
                v.y = 0;
                v.z = 0;
                break;

            case DIRECTION.RIGHT:
                v.x = 1;
                v.y = 0;
                v.z = 0;
                break;
        }

        return v;
    }

    /// <summary>
    /// Offset from the cursor to the center of a piece of length grid: half a cell to leave the
    /// current cell, plus half the piece. For example grid 8 gives (0.5 + 4) * 6 = 27.
    /// </summary>
    private Vector3 GetOffsetCenterPosFromDir(DIRECTION dir, float grid)
    {
        return GetDirectionToVector(dir) * ((0.5f + grid / 2f) * BLOCK_BASE_SCALE);
    }

    /// <summary>
    /// Full length of a piece, added to the cursor after placement; grid 8 moves the cursor 48
    /// units, so it ends on the center of the piece's last cell.
    /// </summary>
    private Vector3 GetOffsetPosFromDir(DIRECTION dir, float grid)
    {
        return GetDirectionToVector(dir) * (grid * BLOCK_BASE_SCALE);
    }

    /// <summary>
    /// Y rotation in degrees that turns a piece's +z toward dir, following Unity's clockwise
    /// rotation about Y: RIGHT (+x) is 90 and LEFT (-x) is 270.
    /// </summary>
    private float GetAngleFromDir(DIRECTION dir)
    {
        float angle = 0;
        switch (dir)
        {
            case DIRECTION.UP:
                angle = 0;
                break;

            case DIRECTION.DOWN:
                angle = 180;
                break;

            case DIRECTION.LEFT:
                angle = 270;
                break;

            case DIRECTION.RIGHT:
                angle = 90;
                break;
        }

        return angle;
    }

    /// <summary>
    /// Adds -1 for a left turn and +1 for a right turn to the current heading. For example UP (3)
    /// turning right gives 4, which wraps to RIGHT (0).
    /// </summary>
    private DIRECTION GetNextForwardDirection(DIRECTION rotateDir)
    {
        int nextDIR = (int) forwardMapDir;
        if (rotateDir == DIRECTION.LEFT)
        {
            nextDIR += -1;
        }
        else if (rotateDir == DIRECTION.RIGHT)
        {
            nextDIR += 1;
        }

        // Adding 4 keeps the value non-negative before the modulo, so RIGHT (0) turning left
        // becomes 3, which is UP.
        nextDIR = (nextDIR + 4) % 4;
        return (DIRECTION) nextDIR;
    }

    /// <summary>
    /// Parses one segment. Every segment is parsed before any command runs, so forwardMapDir is
    /// still its initial value here, and the "*" sizes are drawn from the level seed no matter
    /// where a "SEED" command sits.
    /// </summary>
    private CommandInfo GetCommandAction(string action)
    {
        CommandInfo info = new CommandInfo();
        info.originText = action;
        // Matching is case-insensitive for the command itself, while the options keep their case
        // for GetExtraCommandList.
        var strAction = FilterExtraCommand(action).ToUpper();
        switch (strAction)
        {
            case "S":
                info.type = CommandType.MAP_START;
                break;

            case "SEED":
                info.type = CommandType.SYS_SEED;
                var extraCommand = GetExtraCommandList(action);
                // "SEED<42>" stores 42 in size; text that does not parse as an integer stores 0.
                if (extraCommand.Count >= 1)
                {
                    int seed = 0;
                    int.TryParse(extraCommand[0], out seed);
                    info.size = seed;
                }
                else
                {
                    // A bare "SEED" reseeds with the current lastGameSeed, which restarts the
                    // random sequence from there.
                    info.size = lastGameSeed;
                }

                break;

            case "E":
                info.type = CommandType.MAP_FINAL;
                break;

            case "U":
            case "RUSH":
                info.type = CommandType.MAP_RUSH;
                break;

            case "L":
                info.type = CommandType.MAP_TURN;
                info.dir = DIRECTION.LEFT;
                break;

            case "R":
                info.type = CommandType.MAP_TURN;
                info.dir = DIRECTION.RIGHT;
                break;

            case "J":
                info.type = CommandType.MAP_JUMP;
                info.size = 6;
                break;

            case "JJ":
                info.type = CommandType.MAP_JUMP;
                info.size = 12;
                break;

            case "*":
                info.type = CommandType.MAP_CREATE;
                // Uses MyRandom while parsing, so the drawn size is part of the seeded sequence.
                int randomIndex = MyRandom.Instance.RandomRange(0, BLOCK_SIZE.Length);

                info.size = BLOCK_SIZE[randomIndex];
                break;
            default:

                int size = 0;
                // An unknown or empty segment is a floor of size 0, which lays nothing.
                info.type = CommandType.MAP_CREATE;
                // A number is used as the grid length; GenerateMapFloor only has floors for 1, 2,
                // 4 and 8.
                if (int.TryParse(strAction, out size))
                {
                    info.size = size;
                    info.dir = forwardMapDir;
                }

                break;
        }

        return info;
    }

    /// <summary>
    /// Copies the options of copy into target by value, keeping target's own list objects. Target's
    /// lists are cleared before copy's are read, so the two must not share list instances. The
    /// result has to be assigned back because the struct is passed by value.
    /// </summary>
    private ExtraCommand CopyExtraCommand(ExtraCommand target, ExtraCommand copy)
    {
        target.generateCrowd = copy.generateCrowd;
        target.generateFillPercentage = copy.generateFillPercentage;
        target.genereateBlockInCurve = copy.genereateBlockInCurve;
        target.noBlocks = copy.noBlocks;

        // generateSide is not created in Awake, so a first copy can meet null lists here.
        if (target.blockSizes == null)
            target.blockSizes = new List<MapBlocksData.SizeType>();
        if (target.blockTypes == null)
            target.blockTypes = new List<MapBlocksData.MetrialType>();
        if (target.mapTypes == null)
            target.mapTypes = new List<MapUnitData.UnitType>();
        if (target.generateSide == null)
            target.generateSide = new List<DIR_SIDE>();

        target.blockSizes.Clear();
        target.blockTypes.Clear();
        target.mapTypes.Clear();
        target.generateSide.Clear();

        if (copy.blockSizes != null)
            copy.blockSizes.ForEach((size) => { target.blockSizes.Add(size); });

        if (copy.blockTypes != null)
            copy.blockTypes.ForEach((type) => { target.blockTypes.Add(type); });

        if (copy.mapTypes != null)
            copy.mapTypes.ForEach((type) => { target.mapTypes.Add(type); });

        if (copy.generateSide != null)
            copy.generateSide.ForEach((side) => { target.generateSide.Add(side); });
        return target;
    }
    /// <summary>
    /// Rebuilds lastExtraCommand from one segment's options. Options do not carry over: a segment
    /// without brackets resets to the default, and only "keep" as the first item leaves the
    /// previous options in place.
    /// </summary>
    private void SetExtraCommand(List<string> list,string lastCommand = "")
    {
        // No brackets means the stored default options apply to this piece.
        if (list.Count<=0)
        {
            lastExtraCommand = CopyExtraCommand(lastExtraCommand, defaultExtraCommand);
            return;
        }

        if (list[0] == "keep")
        {
            return;
        }
        // "@" or "default" starts from the default options and lets the rest of the items add to
        // them; the first item then falls through to the no-op case in the loop below.
        if (list[0] == "@"|| list[0]== "default")
        {
            lastExtraCommand = CopyExtraCommand(lastExtraCommand, defaultExtraCommand);
        }
        else
        {
            // Any other list starts from empty lists, full fill and every flag off, so only the
            // listed items take effect.
            if (lastExtraCommand.blockSizes == null)
                lastExtraCommand.blockSizes = new List<MapBlocksData.SizeType>();
            if (lastExtraCommand.blockTypes == null)
                lastExtraCommand.blockTypes = new List<MapBlocksData.MetrialType>();
            if (lastExtraCommand.mapTypes == null)
                lastExtraCommand.mapTypes = new List<MapUnitData.UnitType>();
            if (lastExtraCommand.generateSide == null)
                lastExtraCommand.generateSide = new List<DIR_SIDE>();

            lastExtraCommand.blockSizes.Clear();
            lastExtraCommand.blockTypes.Clear();
            lastExtraCommand.mapTypes.Clear();
            lastExtraCommand.generateSide.Clear();


            lastExtraCommand.genereateBlockInCurve = false;
            lastExtraCommand.generateFillPercentage = 1;
            lastExtraCommand.noBlocks = false;
            lastExtraCommand.generateCrowd = false;
        }

        // Items apply in order and unknown words are ignored. Lists grow with each item, so
        // "left,right" lets GenerateSpawnBlock choose either side.
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            switch (item.ToLower())
            {
                case "unit":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.unit);
                    break;

                case "ramp":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.ramp);
                    break;

                case "jump":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.jump);
                    break;

                case "bridge":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.bridge);
                    break;
                case "move":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.move);
                    break;
                case "ball":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.ball);
                    break;
                case "room":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.room);
                    break;
                case "hole":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.hole);
                    break;
                case "narrow":
                    lastExtraCommand.mapTypes.Add(MapUnitData.UnitType.narrow);
                    break;

                case "stone":
                    lastExtraCommand.blockTypes.Add(MapBlocksData.MetrialType.stone);
                    break;
                case "glass":
                    lastExtraCommand.blockTypes.Add(MapBlocksData.MetrialType.glass);
                    break;
                case "danger":
                    lastExtraCommand.blockTypes.Add(MapBlocksData.MetrialType.danger);
                    break;

                case "3x3":
                    lastExtraCommand.blockSizes.Add(MapBlocksData.SizeType.size_3x3);
                    break;


                case "3x5":
                    lastExtraCommand.blockSizes.Add(MapBlocksData.SizeType.size_3x5);
                    break;

                case "5x5":
                    lastExtraCommand.blockSizes.Add(MapBlocksData.SizeType.size_5x5);
                    break;

                case "12x5":
                    lastExtraCommand.blockSizes.Add(MapBlocksData.SizeType.size_12x5);
                    break;
                case "empty":
                    lastExtraCommand.noBlocks = true;
                    break;

                case "mid":
                case "middle":
                    lastExtraCommand.generateSide.Add(DIR_SIDE.MIDDLE);
                    break;

                case "left":
                    lastExtraCommand.generateSide.Add(DIR_SIDE.LEFT);
                    break;

                case "right":
                    lastExtraCommand.generateSide.Add(DIR_SIDE.RIGHT);
                    break;
                case "curve":
                    lastExtraCommand.genereateBlockInCurve = true;
                    break;
                case "crowd":
                    lastExtraCommand.generateCrowd = true;
                    break;

                case "100%":
                case "full":
                    lastExtraCommand.generateFillPercentage = 1;
                    break;

                case "50%":
                case "half":
                    lastExtraCommand.generateFillPercentage = 0.5f;
                    break;

                case "25%":
                case "less":
                    lastExtraCommand.generateFillPercentage = 0.25f;
                    break;

                // Saves the options built so far as the new default, so items listed after
                // "override" apply only to this segment. For example "<ramp,override,half>" saves
                // ramp at full fill and uses ramp at half fill here.
                case "override":
                    defaultExtraCommand = CopyExtraCommand(defaultExtraCommand, lastExtraCommand);
                    break;

                default:

                    break;
            }
        }
    }

    /// <summary>
    /// Runs one queued command; the options are set first so that every command, including turns
    /// and seeds, resets or changes them.
    /// </summary>
    private void DoCommand(CommandInfo command)
    {
        lastCommand = command.originText;
        SetExtraCommand(GetExtraCommandList(lastCommand),lastCommand);
        switch (command.type)
        {
            case CommandType.MAP_RUSH:
                GenerateMapRush();
                break;
            case CommandType.MAP_START:
                GenerateMapStart();
                break;

            case CommandType.MAP_FINAL:
                GenerateMapEnd();
                break;

            case CommandType.MAP_TURN:
                GenerateMapTurn(command.dir);
                break;

            case CommandType.MAP_JUMP:
                GenerateMapJumper(command.size);
                break;
            case CommandType.SYS_SEED:
                if (MAP_DEBUG)
                {
                    print("重设seed>" + command.size);
                }
                MyRandom.Instance.SetSeed(command.size);
                lastGameSeed = command.size;
                break;
            // 异形地形
            case CommandType.MAP_CREATE:
                // Odd lengths from 3 up are laid as one single cell followed by an even floor, so
                // 5 becomes 1 then 4; lengths 0 and 1 go straight through.
                if (command.size >= 2 && command.size % 2 == 1)
                {
                    // 生成奇数
                    GenerateMapFloor(command.dir, 1);
                    GenerateMapFloor(command.dir, command.size - 1);
                }
                else
                {
                    GenerateMapFloor(command.dir, command.size);
                }


                break;
        }
    }

    /// <summary>
    /// Places prefab one cell ahead of the cursor plus half its length, then advances the cursor by
    /// grid cells. A null prefab places nothing but still moves the cursor, which leaves a gap.
    /// noSpawn skips block spawning.
    /// </summary>
    private GameObject InstantiateSetParent(GameObject prefab, DIRECTION dir, int grid = 1, bool rotateToForward = false, bool noSpawn = false)
    {
        GameObject unit = null;
        if (prefab)
        {
            unit = Instantiate(prefab);
        }

        Vector3 centerPos = GetOffsetCenterPosFromDir(dir, grid);
        Vector3 offsetPos = GetOffsetPosFromDir(dir, grid);
        // Uses the current heading rather than dir for the rotation; turn pieces run before
        // forwardMapDir is updated, so they sit on the old heading.
        var endmapAngleY = GetAngleFromDir(forwardMapDir);
        if (unit)
        {
            unit.transform.SetParent(transform, true);
            unit.transform.localScale = new Vector3(1, 1, 1);
            // Pieces that are not rotated (start and turn pieces) keep identity rotation, so their
            // prefabs must be built for world axes.
            if (rotateToForward)
                unit.transform.eulerAngles = new Vector3(0, endmapAngleY, 0);
            else
                unit.transform.eulerAngles = new Vector3();
            // Set after parenting, so the cursor is in this object's local space.
            unit.transform.localPosition = lastMapPos + centerPos;
            if (!noSpawn)
                PushLastSpawnPointsData(unit.transform);
            if (MAP_DEBUG)
            {
                GameObject text = Instantiate(text3D);
                text.GetComponent<TextMesh>().text = "[" + lastCommand + "]";
                text.transform.SetParent(unit.transform);
                text.transform.localPosition = new Vector3(0, 2, 0);
                text.transform.eulerAngles = new Vector3(0, endmapAngleY, 0);
            }
        }

        // The cursor moves even when no prefab was given, which is how jumpers leave their gap.
        lastMapPos += offsetPos;

        return unit;
    }

    /// <summary>
    /// Splits on '.' and queues one CommandInfo per segment; empty segments, such as from "8..4",
    /// become size-0 floors.
    /// </summary>
    private void LoadMapData(string mapCode)
    {
        var dataSegments = mapCode.Split(COMMAND_SPLIT);

        for (int i = 0; i < dataSegments.Length; i++)
        {
            var commandInfo = GetCommandAction(dataSegments[i]);
            commonQueue.Enqueue(commandInfo);
        }
    }

    /// <summary>
    /// Drains the queue in order; pieces depend on the cursor and heading left by the ones before
    /// them.
    /// </summary>
    private void GenerateMap()
    {
        while (commonQueue.Count >= 1)
        {
            CommandInfo info = (CommandInfo) commonQueue.Dequeue();
            DoCommand(info);
        }
    }

    // 掠夺者 U RUSH
    private void GenerateMapRush()
    {
        // One-cell piece turned to face the current heading.
        InstantiateSetParent(mapRush, forwardMapDir, 1, true);
    }

    // 起点
    private void GenerateMapStart()
    {
        InstantiateSetParent(mapStart, forwardMapDir);
        // Set to the origin, where the first piece lands when "S" is the first command.
        GameManager.instance.startPoint = new Vector3(0, 0, 0);
        print(GameManager.instance.startPoint);
    }

    // 终点
    private void GenerateMapEnd()
    {
        // Two cells long; the final prefab must contain a CollideGameEnd, whose world position
        // becomes the finish point.
        var unit = InstantiateSetParent(mapFinal, forwardMapDir, 2, true);
        var gameEnd = unit.GetComponentInChildren<CollideGameEnd>();
        GameManager.instance.finishPoint = gameEnd.transform.position;
    }

    private bool GenerateItemKey(Vector3 position)
    {


        // No key is offered once the player holds three.
        if (GameData.Instance.keys >= 3)
        {
            return false;
        }
        if (hasGeneratedKey)
            return false;

        // The flag is set when a key is placed, so the next call after that consumes it and gives
        // up on keys without placing one.
        if (GameData.Instance.skipLevelGetKey)
        {
            hasGeneratedKey = true;
            GameData.Instance.skipLevelGetKey = false;
            return false;
        }
        // Uses UnityEngine.Random, not MyRandom, so key placement is not repeated by the level
        // seed.
        if (UnityEngine.Random.Range(0f, 1f)<= 0.2f)
        {
            hasGeneratedKey = true;
            GameData.Instance.curLevelGetKey = true;
            GameObject key = Instantiate(itemKey);
            key.transform.SetParent(transform);
            key.transform.position = position + new Vector3(0, 1.3f, 0);
            if (MAP_DEBUG)
            {
                print("钥匙生成");
            }
            GameData.Instance.skipLevelGetKey = true;
            return true;

        }else if  (UnityEngine.Random.Range(0f, 1f) <= 0.2f)
        {
            hasGeneratedKey = true;
        }

        return false;
    }

    // 生成通用
    private void GenerateSpawnBlock(Transform trans)
    {
        // Reads the options of the command that placed this piece, since SetExtraCommand runs
        // before the piece is created.
        var extra = lastExtraCommand;
        if (extra.noBlocks) // 空地板
            return;

        var data = lastSpawnPointList;
        // 地板不存在
        if (data.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < data.Count; i++)
        {
            var floorSize = data[i].size;

            // 地板长度
            int step = BLOCK_BASE_SCALE;
            // 由大小控制长度
            float roundX = floorSize.z / BLOCK_BASE_SCALE;


            // Crowded mode halves the spacing and doubles the slots: z scale 24 gives 8 slots 3
            // units apart.
            if (extra.generateCrowd)
            {
                step /= 2;
                roundX *= 2;
            }

            // A fractional slot count is rounded up by the comparison, so a z scale of 9 gives 2
            // slots.
            for (int j = 0; j < roundX; j++)
            {
                 
                // Each slot is kept with chance generateFillPercentage; the draw from MyRandom
                // only happens when the fill is below 1.
                if(extra.generateFillPercentage< 1  && 
                MyRandom.Instance.RandomRange(0f,1f) > extra.generateFillPercentage)
                continue ;

                // Centers the slots on the point: with 4 slots of 6 units, j = 0..3 gives z
                // offsets -9, -3, 3, 9.
                float roundNum = j - roundX / 2f + 0.5f;
                float xPos = 0;
                float zPos = step * roundNum;
                // Curve mode weaves the blocks across the width: j % 3 gives x offsets -2, 0, 2,
                // repeating.
                if (extra.genereateBlockInCurve)
                {
                    xPos = (j % 3 - 1) * 2;
                }
                else
                {
                    // With listed sides, each slot picks one of them at random: left -2, middle 0,
                    // right 2.
                    if (extra.generateSide != null && extra.generateSide.Count >= 1)
                    {
                        switch (MyRandom.Instance.GetListRandom(extra.generateSide))
                        {
                            case DIR_SIDE.LEFT:
                                xPos = -2;
                                break;
                            case DIR_SIDE.MIDDLE:
                                xPos = 0;
                                break;
                            case DIR_SIDE.RIGHT:
                                xPos = 2;
                                break;
                        }
                    }
                    else
                    {
                        // With no sides listed, the lateral offset is drawn from MyRandom between
                        // -2 and 2.
                        xPos = MyRandom.Instance.RandomRange(-2, 2);
                    }

                }


                var prefab = mapBlocksData.GetFromCommand(extra);
                // A point 2 units wide or less takes only centered blocks and skips danger, 5x5
                // and 12x5 prefabs, matched by prefab name.
                if (floorSize.x <= 2)
                {
                    xPos = 0;
                    if (prefab.name.Contains("Danger") ||
                        prefab.name.Contains("5x5") ||
                        prefab.name.Contains("12x5"))
                    {
                        continue;
                    }
                }
                // 5x5 blocks are kept within 1.7 units of the center line.
                if (prefab.name.Contains("5x5"))
                {
                    if (xPos > 1.7f)
                    {
                        xPos = 1.7f;
                    }

                    if (xPos < -1.7f)
                    {
                        xPos = -1.7f;
                    }
                }

                // 12x5 blocks are always centered.
                if (prefab.name.Contains("12x5"))
                {
                    xPos = 0;
                }

                // A slot that receives a key gets no block; the key sits over the spawn point's
                // center, not the slot.
                if (GenerateItemKey(data[i].position))
                {
                    continue;
                }
                var block = Instantiate(prefab);
                // Turns the slot offset by the spawn point's Y angle so that z runs along the
                // point, then places the block in world space before parenting it to the piece.
                Vector3 pos = Quaternion.AngleAxis(data[i].rotation.eulerAngles.y, Vector3.up) * new Vector3(xPos, 0, zPos);
                block.transform.position = data[i].position + pos;
                block.transform.rotation = data[i].rotation;
                block.transform.SetParent(trans);
            }
        }
    }

    // 生成跳跃台
    private void GenerateMapJumper(int size)
    {
        // Jump 6 lays a one-cell ramp, a 4-cell gap and a 2-cell landing; anything larger lays a
        // 10-cell gap and a 4-cell landing.
        if (size <= 6)
        {
            InstantiateSetParent(mapJumper6, forwardMapDir, 1, true);
            // A null prefab only advances the cursor, leaving the gap to jump.
            InstantiateSetParent(null, forwardMapDir, 4, true);
            InstantiateSetParent(mapUnit2Data.unit, forwardMapDir, 2, true);
        }
        else
        {
            InstantiateSetParent(mapJumper12, forwardMapDir, 1, true);
            InstantiateSetParent(null, forwardMapDir, 10, true);
            InstantiateSetParent(mapUnit4Data.unit, forwardMapDir, 4, true);
        }
    }

    // 生成转弯地形 L R
    private void GenerateMapTurn(DIRECTION dir)
    {
        // The turn piece is chosen by the new heading but placed along the current one; the labels
        // name numpad directions (8 up, 2 down, 4 left, 6 right).
        DIRECTION nextDIR = GetNextForwardDirection(dir);
        switch (nextDIR)
        {
            case DIRECTION.UP: // 8 上
                InstantiateSetParent(mapFloorTurn8, forwardMapDir);

                break;
            case DIRECTION.DOWN: // 2 下
                InstantiateSetParent(mapFloorTurn2, forwardMapDir);
                break;
            case DIRECTION.LEFT: // 4 左
                InstantiateSetParent(mapFloorTurn4, forwardMapDir);
                break;
            case DIRECTION.RIGHT: // 6 右
                InstantiateSetParent(mapFloorTurn6, forwardMapDir);
                break;
        }

        // Updated only after the turn piece is placed, so later pieces run along the new heading.
        forwardMapDir = nextDIR;
    }

    // 生成方块地形
    private void GenerateMapFloor(DIRECTION dir, int size)
    {
        GameObject floor = null;
        // The prefab comes from the size's MapUnitData using the current options; any size other
        // than 1, 2, 4 or 8 leaves floor null and lays nothing.
        switch (size)
        {
            case 1 :
                floor = mapUnit1Data.GetFromCommand(lastExtraCommand);
                break;
            
            case 2 :
                floor = mapUnit2Data.GetFromCommand(lastExtraCommand);
                break;
            case 4 :
                floor = mapUnit4Data.GetFromCommand(lastExtraCommand);
                break;
            case 8 :
                floor = mapUnit8Data.GetFromCommand(lastExtraCommand);
                break;
            case 3:
                break;

        }
        if(floor)
        InstantiateSetParent(floor, forwardMapDir, size, true);
    }
    /// <summary>
    /// Same size table, but it uses each size's plain unit prefab, ignores the options and sets
    /// noSpawn, so no blocks are placed on it.
    /// </summary>
    private void GenerateMapFloorUnit(DIRECTION dir, int size)
    {
        GameObject floor = null;
        switch (size)
        {
            case 1 :
                floor = mapUnit1Data.unit;
                break;
            
            case 2 :
                floor = mapUnit2Data.unit;
                break;
            case 4 :
                floor = mapUnit4Data.unit;
                break;
            case 8 :
                floor = mapUnit8Data.unit;
                break;
            case 3:
                break;

        }
        if(floor)
        InstantiateSetParent(floor, forwardMapDir, size, true,true);
    }
}

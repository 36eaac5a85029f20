/*
 * Lays out a level as a chain of room prefabs on a grid, driven by a seeded random source, then
 * scores it and places the player. A cursor position (lastMapPos) and a heading (forwardMapDir)
 * are shared by every placement step. InstantiateSetParent puts each piece just ahead of the
 * cursor, moves the cursor forward by the piece's length, and adds the piece's points to the
 * totals when its name marks it as scored. Awake loads the room CSV, Start filters the rooms
 * unlocked at the current level, and GenerateStart reseeds, rebuilds and moves the player. Turns
 * change the heading, so every later piece advances along the new direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using DG.Tweening;
using SolrotixUtils;
using SolrotixUtils.EasyCSV;

public class MapGenerator : MonoBehaviour {
    public LevelMapData mapData;
    public TextAsset mapConfigCsv;
    /// <summary>
    /// Room config rows looked up by prefab name. FilterLevelRoom uses them for unlock levels, and
    /// InstantiateSetParent uses them for score probability.
    /// </summary>
    IDictionary<string,MapRoomCsv> mapConfigDic;
    public enum DIRECTION {
        RIGHT,
        DOWN,
        LEFT,
        UP
    }

    /// <summary>
    /// World transform and scale of one BlockSpawnPoint, captured when its room is placed.
    /// </summary>
    public struct SpawnPointData{
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 size;
    }

    [Header("===== 随机种子 ====")]
    public int lastGameSeed = 1205887;
    public bool useMySeed = false;

    [Header("===== 基础模块 =====")]
    public GameObject itemKey;
    /// <summary>
    /// Not reset by GenerateStart, so a turn streak carries over into the next generation on the
    /// same component.
    /// </summary>
    private DIRECTION lastTurnDirection = DIRECTION.UP;
    /// <summary>
    /// World length of one grid unit. Room lengths are multiples of it: start, goal, end and turn
    /// pieces use 1, small rooms 2, and big rooms and tutorials 4.
    /// </summary>
    private const int BLOCK_BASE_SCALE = 12;
    //最后的地图方向
    private DIRECTION forwardMapDir = DIRECTION.UP;
    //最后的位置
    private Vector3 lastMapPos = new Vector3(0, 0, -BLOCK_BASE_SCALE / 2.0f);
    //生成的最后一关地图的所有生成点,用来生成末端道具
    private List<SpawnPointData> lastSpawnPointList = new List<SpawnPointData>();
    //生成钥匙的标记,防止无限重复生成
    bool hasGeneratedKey;
    //过滤出可用的关卡
    List<GameObject> fliterBigRoomList = new List<GameObject>();
    List<GameObject> fliterSmallRoomList = new List<GameObject>();
    [Header("===== 测试模块 =====")]
    public GameObject debugBigRoom;
    public GameObject debugSmallRoom;
    public bool MAP_DEBUG = true;
    public bool SHOW_DEBUG_INFO = true;
    public GameObject debug3DText;
    public int debugStartLevel = -1;
    public bool isBossLevel;
    public bool isTutorial = false;

    int lastTurnDirectionSameCount;
    public static MapGenerator Instance;

    int mapMaxPoint;
    int mapTargetPoint;

    void Awake(){
        Instance = this;
        CsvHelper.Init(',');
        CsvHelper.Create(mapConfigCsv.name, mapConfigCsv.text, true, true);
        // Built in Awake so the dictionary exists before Start calls FilterLevelRoom.
        mapConfigDic = CsvHelper.ConvertToDictionary<MapRoomCsv>(mapConfigCsv.name, 2);
        mapMaxPoint = 0;
        mapTargetPoint = 0;
    }

    void Start() {
        if (!enabled) {
            return;
        }
        FilterLevelRoom();
        GenerateStart();
    }

    void FilterLevelRoom(){
        // A room is kept only if the CSV has a row for its name and the current level has reached
        // that row's level. Rooms with no row are never picked at random.
        int curLevel = GameData.Instance.levels;
        for (int i = 0; i < mapData.smallRooms.Length;i++){
            var room = this.mapData.smallRooms[i];
            if (mapConfigDic.ContainsKey(room.name)){
                var csv = mapConfigDic[room.name];
                if (curLevel >= csv.level){
                    this.fliterSmallRoomList.Add(room);
                }
            }
        }
        for (int i = 0; i < mapData.bigRooms.Length; i++){
            var room = this.mapData.bigRooms[i];
            if (mapConfigDic.ContainsKey(room.name))
            {
                var csv = mapConfigDic[room.name];
                if (curLevel >= csv.level)
                {
                    this.fliterBigRoomList.Add(room);
                }
            }
        }
        print("可用小房间总数" + this.fliterSmallRoomList.Count + "/" + this.mapData.smallRooms.Length);
        print("可用大房间总数" + this.fliterBigRoomList.Count + "/" + this.mapData.bigRooms.Length);
    }

    [ContextMenu("重置游戏")]
    public void GenerateStart() {
        //clear old gameobj
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }

        int curLevel = GameData.Instance.levels;
        if (useMySeed) {
            MyRandom.Instance.SetSeed(this.lastGameSeed);
        }else{
            // Without a fixed seed, the seed depends only on the level. Example: level 3 gives
            // (3+1)^2 = 16, so each level always rebuilds the same layout.
            this.lastGameSeed = Mathf.FloorToInt(Mathf.Pow(GameData.Instance.levels + 1,2));
            MyRandom.Instance.SetSeed(this.lastGameSeed);
        }

        // Every fifth level, including level 0, counts as a boss level and gets one extra turn in
        // GenerateMap.
        isBossLevel = GameData.Instance.levels % 5 == 0;

        // With the cursor at z = -12, the 1-grid start piece is centered at z = -12 + 12 = 0,
        // which matches the startPoint set in GenerateMapStart.
        lastMapPos = new Vector3(0, 0, -BLOCK_BASE_SCALE);
        forwardMapDir = DIRECTION.UP;

        GameManager.instance.pointMax = 0;
        mapMaxPoint = 0;
        mapTargetPoint = 0;

        //Generate new map
        if (curLevel == 1 || curLevel == GameConfig.DangerBlockLevel){
            isTutorial = true;
        }

        if (MAP_DEBUG){
            GenerateDebugMap();
        }else{
            GenerateMap();
        }

        GameStartPoint gsp = transform.GetComponentInChildren<GameStartPoint>();
        // Needs a GameStartPoint under this object, so the generated start piece has to contain
        // one.
        GameManager.instance.playerCtrl.transform.position = gsp.transform.position + new Vector3(0, 2, 0);
    }

    [ContextMenu("开始测试关卡模式,需要开启 MAP DEBUG")]
    private void ResetGameLevel(){
        // With the default debugStartLevel of -1 this gives 999, which is below the 1000 threshold
        // in GenerateMapFloorUnit, so the debug room fields are used instead of the indexed rooms.
        GameData.Instance.levels = 1000 + this.debugStartLevel;
        GameConfig.LevelCodProbability = 0.5f;
    }

    private void GenerateDebugMap(){
        // Uses the same start, goal, turn and end sequence as GenerateMap but places only the
        // debug rooms, and does not place a key.
        if (MAP_DEBUG){
            GameManager.instance.pointMax = 0;
            GenerateMapStart();
            GenerateMapGoal();
            GenerateMapTurnRandom();
            if (debugBigRoom && debugSmallRoom){
                GenerateMapFloor(forwardMapDir);
            }else if (debugBigRoom){
                GenerateMapFloorUnit(forwardMapDir, false);
            }else if (debugSmallRoom){
                GenerateMapFloorUnit(forwardMapDir, true);
            }
            GenerateMapEnd();
            SetGameState();
        }
    }

    private void GenerateTutorialMap(){
        // Both tutorial layouts end without the key and level-condition steps at the end of
        // GenerateMap. Tutorial pieces take 4 grid units.
        if (GameData.Instance.levels == GameConfig.DangerBlockLevel){
            GenerateMapStart();
            GenerateMapGoal();
            GenerateMapTutorial(this.forwardMapDir, 1);
            for (int i = 0; i < 2; i++){
                GenerateMapTurnRandom();
                GenerateMapFloor(forwardMapDir);
            }
            GenerateMapEnd();

        }else{
            GenerateMapStart();
            GenerateMapTutorial(this.forwardMapDir, 0);
            GenerateMapGoal();
            GenerateMapFloor(this.forwardMapDir);
            GenerateMapTutorial(this.forwardMapDir, 2);
            GenerateMapEnd();
        }
    }

    //地图生成方法
    void GenerateMap() {
        if (isTutorial){
            GenerateTutorialMap();
            return;
        }
        GenerateMapStart();
        if (isTutorial){
            GenerateMapTutorial(this.forwardMapDir, 0);
        }
        GenerateMapGoal();
        GenerateMapEmpty(forwardMapDir,true);
        //入口开头直房间
        GenerateMapFloor(forwardMapDir);
        // The number of turns sets the path length. Boss levels get 3, other levels 2, and levels
        // up to GameEasyLevel get 1 whatever their boss status.
        int turnTime = isBossLevel ? 3 : 2;
        if (GameData.Instance.levels <= GameConfig.GameEasyLevel){
            turnTime = 1;
        }
        // A turn tile followed by a floor segment, so every new heading starts with a room.
        for (int i = 0; i < turnTime; i++) {
            GenerateMapTurnRandom();
            GenerateMapFloor(forwardMapDir);
        }

        if (isTutorial){
            GenerateMapTutorial(this.forwardMapDir, 2);
        }else{
            GenerateMapEmpty(forwardMapDir, true);
        }

        GenerateMapEnd();
        GenerateItemKey();
        SetGameState();
    }

    /// <summary>
    /// 设置游戏状态
    /// </summary>
    private void SetGameState(){
        //未统计到简单房间时使用平均值:0.8
        float normalPoint = mapMaxPoint > 0 ? mapTargetPoint * 1.0f / mapMaxPoint : 0.8f;
        float codProbability = GameConfig.GetLevelCodProbability(GameData.Instance.levels);
        GameManager.instance.SetLevelCondition(normalPoint * codProbability);
    }

    //添加生成钥匙方法
    void PushLastSpawnPointsData(Transform trans) {
        // Every placed room adds its spawn points here unless noSpawn is set. GenerateItemKey
        // picks the key position from this list.
        BlockSpawnPoint[] points = trans.GetComponentsInChildren<BlockSpawnPoint>();
        for (int i = 0; i < points.Length; i++) {
            var spawnPoint = new SpawnPointData() {
                size = points[i].transform.localScale,
                position = points[i].transform.position,
                rotation = points[i].transform.rotation
            };
            lastSpawnPointList.Add(spawnPoint);
        }
    }

    //方向向量
    Vector3 GetDirectionToVector(DIRECTION dir) {
        Vector3 offset = new Vector3();
        // The x/z unit vector for a heading. y is always 0, so the path stays flat.
        switch (dir) {
            case DIRECTION.UP:
                offset.x = 0;
                offset.y = 0;
                offset.z = 1;
                break;
            case DIRECTION.DOWN:
                offset.x = 0;
                offset.y = 0;
                offset.z = -1;
                break; 
            case DIRECTION.LEFT:
                offset.x = -1;
                offset.y = 0;
                offset.z = 0;
                break;
            case DIRECTION.RIGHT:
                offset.x = 1;
                offset.y = 0;
                offset.z = 0;
                break;
        }

        return offset;
    }

    Vector3 GetOffsetCenterPosFromDir(DIRECTION dir, float grid) {
        // The cursor sits half a base block before the next piece's start, so a piece of g units
        // is centered (0.5 + 0.5g) * 12 ahead. Example: g=2 gives 18 and g=4 gives 30.
        return GetDirectionToVector(dir) * ((0.5f + grid * 0.5f) * BLOCK_BASE_SCALE);
    }

    Vector3 GetOffsetPosFromDir(DIRECTION dir, float grid) {
        // Full piece length, used to move the cursor forward. Example: g=2 gives 24.
        return GetDirectionToVector(dir) * ((grid) * BLOCK_BASE_SCALE);
    }

    //角度转换函数
    float GetAngleFromDir(DIRECTION dir) {
        // Yaw in degrees around Y, clockwise from +z, which matches GetDirectionToVector: RIGHT
        // (+x) is 90 and LEFT (-x) is 270.
        float angle = 0;
        switch (dir) {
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
            default:
                angle = 0;
                break;
        }
        return angle;
    }

    //确定向前方向
    DIRECTION GetNextForwardDirection(DIRECTION rotateDir) {
        // With the enum order RIGHT, DOWN, LEFT, UP (0 to 3), a right turn adds 1 and a left turn
        // subtracts 1, wrapped by +4 and %4. Example: UP (3) turning right gives 4 % 4 = 0, RIGHT;
        // RIGHT (0) turning left gives -1 + 4 = 3, UP.
        int newDir = (int)forwardMapDir;
        if (rotateDir == DIRECTION.LEFT) {
            newDir--;
        } else if (rotateDir == DIRECTION.RIGHT) {
            newDir++;
        }
        newDir = (newDir + 4) % 4;
        return (DIRECTION)newDir;
    }

    //初始化新物体 加入父节点 
    GameObject InstantiateSetParent(GameObject prefab, DIRECTION dir, int grid = 1, bool rotateToForward = false,bool noSpawn = false) {
        // Position, rotation and the later steps below depend on forwardMapDir at call time, so
        // callers must change the heading only after placing the turn piece.
        GameObject obj = null;
        if (prefab) {
            obj = GameObject.Instantiate(prefab);
        }
        //偏移值
        Vector3 offsetCenterPos = GetOffsetCenterPosFromDir(dir, grid);
        Vector3 offsetPos = GetOffsetPosFromDir(dir, grid);
        float baseAngle = GetAngleFromDir(forwardMapDir);

        //统计关卡最大分数
        if (prefab.name.Contains("BEasy") || prefab.name.Contains("SEasy")){
            int maxPoint = 100;
            int targetPoint = 80;
            float prob = 0.8f;
            if (mapConfigDic.ContainsKey(prefab.name)){
                var csv = mapConfigDic[prefab.name];
                // A zero or negative prob is replaced by 0.8 in the cached CSV entry itself, so
                // later lookups see 0.8 as well.
                if(csv.prob <= 0){
                    csv.prob = 0.8f;
                }
                prob = csv.prob;
            }else{
                Debug.LogError("配置未包含关卡,将使用平均值:0.8" + prefab.name);
            }
            maxPoint = GetMapLevelPoints(obj);
            targetPoint = Mathf.RoundToInt(prob * maxPoint);
            if (MAP_DEBUG){
                print("关卡:" + prefab.name + "最大分数:" + maxPoint);
            }
            mapTargetPoint += targetPoint;
            mapMaxPoint += maxPoint;
        }

        if (obj) {
            obj.transform.SetParent(transform,true);
            obj.transform.localScale = new Vector3(1f,1f,1f);
            // Rooms rotate to face the current heading. Start and turn tiles keep identity
            // rotation, so the turn prefab itself is chosen by the new heading.
            if (rotateToForward){
                obj.transform.eulerAngles = new Vector3(0, baseAngle, 0);
            }else{
                obj.transform.eulerAngles = new Vector3();
            }
            if (SHOW_DEBUG_INFO){
                GameObject child = GameObject.Instantiate(debug3DText);
                child.GetComponent<TextMesh>().text = obj.name;
                child.transform.SetParent(obj.transform);
                child.transform.localPosition = new Vector3(0, 1, 0);
                child.transform.eulerAngles = new Vector3(0, baseAngle, 0);
            }

            // Pieces are placed at cursor plus center offset, and after the block the cursor moves
            // forward by the full length. Example: goal centered at z = 12 leaves the cursor at
            // 12, and the next small room is centered at 30 with the cursor then at 36.
            obj.transform.localPosition = lastMapPos + offsetCenterPos;

            if (!noSpawn){
                PushLastSpawnPointsData(obj.transform);
            }
            obj.name = prefab.name;
            // This consumes a value from MyRandom for each placed piece. Adding, removing or
            // reordering placements therefore shifts every later seeded choice.
            bool levelNoDanger = GameConfig.CheckLevelNoDanger(GameData.Instance.levels,MyRandom.Instance.RandomRange(0f,1f));
            //非调试模式下去掉本局道路障碍
            if(levelNoDanger && !this.MAP_DEBUG){
                var part = obj.transform.Find("danger");
                if (part){
                    part.gameObject.SetActive(false);
                }
            }
        }

        //adding the forward offset, becareful!!!
        lastMapPos += offsetPos;

        return obj;
    }

    void GenerateMapStart() {
        InstantiateSetParent(mapData.mapStart, forwardMapDir,1);
        // The origin matches where the start piece lands after GenerateStart resets the cursor.
        GameManager.instance.startPoint = new Vector3(0f, 0f, 0f);
    }

    void GenerateMapGoal() {
        GameObject mapGoal = InstantiateSetParent(mapData.mapGoal, forwardMapDir, 1, true);
        // Needs a TargetNumberCtrl in the goal prefab, and enables it only on the generated copy.
        TargetNumberCtrl tnc = mapGoal.GetComponentInChildren<TargetNumberCtrl>();
        tnc.enabled = true;
    }

    void GenerateMapEnd() {
        GameObject mapEnd = InstantiateSetParent(mapData.mapFinal, forwardMapDir, 1, true);
        // Read after placement, so the recorded finish position is the generated end piece's world
        // position.
        GameManager.instance.finishPoint = mapEnd.GetComponentInChildren<CollideGameEnd>().transform.position;
    }

    void GenerateMapTutorial(DIRECTION dir, int id) {
        var mapTutorial = mapData.tutorials[id];
        InstantiateSetParent(mapTutorial, forwardMapDir, 4, true);
    }

    private void GenerateItemKey(){
        // Skipped at 3 or more keys, or once this component has placed a key, since
        // hasGeneratedKey is private and only ever set to true.
        if (GameData.Instance.keys >= 3){
            return;
        }
        if(hasGeneratedKey){
            return;
        }
        // A pending skip flag is consumed here, so keys appear at most on every other generation.
        if (GameData.Instance.skipLevelGetKey){
            this.hasGeneratedKey = true;
            GameData.Instance.skipLevelGetKey = false;
            return;
        }
        // Uses UnityEngine.Random, not the seeded MyRandom, so the key position is not fixed by
        // the level seed. The int upper bound is exclusive.
        int r = UnityEngine.Random.Range(0, lastSpawnPointList.Count - 2);
        Vector3 pos = lastSpawnPointList[r].position;
        hasGeneratedKey = true;
        GameData.Instance.curLevelGetKey = true;
        GameObject key = Instantiate(this.itemKey);
        key.transform.SetParent(transform);
        key.transform.position = pos + new Vector3(0,1.3f,0);

        // Set after placing a key so that the next generation takes the skip branch above.
        GameData.Instance.skipLevelGetKey = true;
    }

    void GenerateMapTurnRandom() {
        DIRECTION dir = DIRECTION.UP;
        if (MyRandom.Instance.RandomRange(0f, 1f) > 0.5) {
            dir = DIRECTION.LEFT;
        } else {
            dir = DIRECTION.RIGHT;
        }
        
        // Counts repeats of the same turn side. Example: LEFT, LEFT, then a third LEFT raises the
        // count to 2, so that turn becomes RIGHT and the count resets. At most two turns in a row
        // go the same way.
        if (lastTurnDirection == dir){
            lastTurnDirectionSameCount++;
            if (lastTurnDirectionSameCount >= 2){
                if (dir == DIRECTION.LEFT){
                    dir = DIRECTION.RIGHT;
                }else if (dir == DIRECTION.RIGHT){
                    dir = DIRECTION.LEFT;
                }
                lastTurnDirectionSameCount = 0;
            }
        }else{
            lastTurnDirectionSameCount = 0;
        }

        lastTurnDirection = dir;
        GenerateMapTurn(dir);
    }

    void GenerateMapTurn(DIRECTION dir) {
        // The turn tile is chosen by the new heading but placed along the old one, and
        // forwardMapDir is updated only after placement.
        DIRECTION forwardDir = GetNextForwardDirection(dir);
        switch (forwardDir) {
            case DIRECTION.UP:
                InstantiateSetParent(mapData.mapFloorTurn8, forwardMapDir,1);
                break;
            case DIRECTION.DOWN:
                InstantiateSetParent(mapData.mapFloorTurn2, forwardMapDir, 1);
                break;
            case DIRECTION.LEFT:
                InstantiateSetParent(mapData.mapFloorTurn4, forwardMapDir, 1);
                break;
            case DIRECTION.RIGHT:
                InstantiateSetParent(mapData.mapFloorTurn6, forwardMapDir, 1);
                break;
        }
        forwardMapDir = forwardDir;
    }

    void GenerateMapEmpty(DIRECTION dir,bool isSmallRoom = false) {
        // Placeholder room of 2 units (small) or 4 units (big). Nothing is placed if the prefab is
        // unset.
        int grid = 2;
        GameObject prefab;

        if (isSmallRoom) {
            grid = 2;
            prefab = mapData.unitSmallRoom;
        }else {
            grid = 4;
            prefab = mapData.unitBigRoom;
        }
        if (prefab) {
            InstantiateSetParent(prefab, forwardMapDir, grid, true);
        }
    }

    void GenerateMapFloor(DIRECTION dir) {
        // One big room (4 units) or two small rooms (2 + 2) both advance the cursor by 48, so this
        // choice never changes where the path goes.
        if (MyRandom.Instance.RandomRange(0f, 1f) >= 0.5f) {
            GenerateMapFloorUnit(dir);
        } else {
            GenerateMapFloorUnit(dir, true);
            GenerateMapFloorUnit(dir, true);
        }
    }

    private int GetMapLevelPoints(GameObject obj){
        // Block scores plus each BlockPack's child points. This is the max points a scored room
        // can give.
        Block[] blocks = obj.GetComponentsInChildren<Block>();
        int maxPoint = 0;
        for (int i = 0; i < blocks.Length; i++){
            var block = blocks[i];
            maxPoint += block.GetScorePoint();
        }

        BlockPack[] packs = obj.GetComponentsInChildren<BlockPack>();
        foreach (var item in packs){
            maxPoint += item.GetChildrenPoint();
        }

        return maxPoint;
    }

    void GenerateMapFloorUnit(DIRECTION dir,bool isSmallRoom = false) {
        GameObject prefab = null;

        int curLevel = GameData.Instance.levels;
        int grid = 2;
        if (isSmallRoom) {
            grid = 2;
            if (MAP_DEBUG){
                // Test levels 1000 and up index rooms directly. Example: level 1003 gives index 3
                // and prefab smallRooms[2], and values outside the range are clamped to the first
                // or last room.
                if (curLevel >= 1000){
                    int levelIndex = Mathf.Clamp(curLevel - 1000,1,this.mapData.smallRooms.Length);
                    prefab = mapData.smallRooms[levelIndex - 1];
                    print("[Debug]当前测试关卡:" + prefab.name);
                }else{
                    prefab = debugSmallRoom;
                }
            }else{
                prefab = MyRandom.Instance.GetListRandom(this.fliterSmallRoomList);
            }
            // A null pick falls back to the plain unit room.
            if (!prefab){
                prefab = mapData.unitSmallRoom;
            }
        } else {
            grid = 4;
            if (MAP_DEBUG){
                if (curLevel >= 1000){
                    int levelIndex = Mathf.Clamp(curLevel - 1000, 1, this.mapData.bigRooms.Length);
                    prefab = mapData.bigRooms[levelIndex - 1];
                    print("[Debug]当前测试关卡:" + prefab.name);
                }else{
                    prefab = debugBigRoom;
                }
            }else{
                prefab = MyRandom.Instance.GetListRandom(this.fliterBigRoomList);
            }
            if (!prefab){
                prefab = mapData.unitBigRoom;
            }
        }
        if (prefab) {
            InstantiateSetParent(prefab, forwardMapDir, grid, true);
        }
    }
}

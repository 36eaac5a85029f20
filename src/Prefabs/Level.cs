// The game's level prefabs and data assets (not in the repository): the player, the model viewer,
// the key item, the floor and sky materials, the scene skins, the room table and the LevelMapData
// pieces that MapGenerator lays out. A piece of grid g is g*12 long along its local z and 12 wide,
// centred on its root, floor top at y = 0; the wheel runs along local +z, its right is local +x.
using UnityEngine;

public static partial class Prefabs
{
    const float Lane = 12f;

    public static GameObject Player
    {
        get
        {
            return Get("Player", () =>
            {
                var root = Node("Player");
                root.tag = "Player";
                var body = Add<Rigidbody>(root);
                body.useGravity = false;
                body.constraints = RigidbodyConstraints.FreezeRotation;
                Add<BoxCollider>(root).size = new Vector3(1f, 2f, 2f);
                var ctrl = Add<PlayerCtrl>(root);

                var wheel = Wheel(root.transform, "wheel");
                ctrl.wheelObject = wheel;
                ctrl.modelTexture = wheel.GetComponent<ModelTextureChange>();
                ctrl.autoRotate = Add<BhvRotate>(wheel);
                // The wheel stands on its rim (z = 90, the tilt PlayerCtrl eases back to) and
                // spins about its own axle.
                ctrl.autoRotate.angle = new Vector3(0f, 720f, 0f);

                ctrl.trailParticle = Particles("trail", root.transform);
                ctrl.trailParticle.transform.localPosition = new Vector3(0f, -1f, -1f);
                ctrl.speedParticle = Particles("speed", root.transform);
                ctrl.explodeParticle = Particles("explode", root.transform);
                return root;
            });
        }
    }

    public static GameObject ModelViewer
    {
        get
        {
            return Get("ModelViewer", () =>
            {
                var root = Node("ModelViewer");
                Add<StaticModelManager>(root);
                Wheel(root.transform, "wheel");
                return root;
            });
        }
    }

    /// <summary>A wheel model: its own material, ModelTextureChange over the 48 skins.</summary>
    static GameObject Wheel(Transform parent, string name)
    {
        var wheel = Node(name, parent);
        wheel.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        wheel.transform.localScale = new Vector3(2f, 0.5f, 2f);
        var skins = new Texture[GameConfig.SKIN_MAX];
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i] = Tex("wheel_skin_" + i);
        }
        Add<MeshRenderer>(wheel).sharedMaterial = new Material(parent.name + "_wheel") { mainTexture = skins[0] };
        Add<ModelTextureChange>(wheel).textures = skins;
        return wheel;
    }

    public static GameObject ItemKey
    {
        get
        {
            return Get("ItemKey", () =>
            {
                var root = Node("ItemKey");
                var box = Add<BoxCollider>(root);
                box.isTrigger = true;
                box.size = new Vector3(2f, 2f, 2f);
                var key = Add<GameItemKey>(root);
                key.loopEffect = Particles("loopEffect", root.transform);
                key.getEffect = Particles("getEffect", root.transform);
                key.keyObject = Node("key", root.transform);
                key.keyObject.transform.localScale = new Vector3(0.4f, 1f, 0.2f);
                Add<MeshRenderer>(key.keyObject).sharedMaterial = Mat("key", new Color(1f, 0.8f, 0.1f));
                return root;
            });
        }
    }

    /// <summary>The one floor material; GameManager recolours it for the scene skin.</summary>
    public static Material FloorMaterial
    {
        get { return Mat("floor", Color.white); }
    }

    public static Material SkyMaterial
    {
        get
        {
            return Get("skybox", () =>
            {
                var sky = new Material("skybox");
                sky.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f));
                sky.SetFloat("_Exposure", 1f);
                return sky;
            });
        }
    }

    public static GameObject Debug3DText
    {
        get
        {
            return Get("Debug3DText", () =>
            {
                var text = Node("Debug3DText");
                Add<MeshRenderer>(text).sharedMaterial = Mat("text", Color.white);
                Add<TextMesh>(text);
                return text;
            });
        }
    }

    public static SceneSkinData SceneSkins
    {
        get
        {
            return Get("SceneSkins", () =>
            {
                var data = ScriptableObject.CreateInstance<SceneSkinData>();
                data.skins = new[]
                {
                    SceneSkin(new Color(0.93f, 0.93f, 0.95f), new Color(0.45f, 0.6f, 0.85f), 1.1f),
                    SceneSkin(new Color(0.98f, 0.85f, 0.7f), new Color(0.9f, 0.55f, 0.4f), 1f),
                    SceneSkin(new Color(0.75f, 0.95f, 0.8f), new Color(0.4f, 0.75f, 0.6f), 0.9f),
                    SceneSkin(new Color(0.8f, 0.78f, 0.95f), new Color(0.35f, 0.3f, 0.6f), 0.7f),
                };
                return data;
            });
        }
    }

    static SceneSkinData.Skin SceneSkin(Color floor, Color sky, float exposure)
    {
        return new SceneSkinData.Skin { floorColor = floor, skyTintColor = sky, skyExposure = exposure };
    }

    /// <summary>The room table (Resources/config/map_room.csv): name, first level, target share.</summary>
    public static TextAsset RoomTable
    {
        get { return Get("RoomTable", () => Resources.Load("config/map_room") as TextAsset); }
    }

    public static LevelMapData LevelMap
    {
        get
        {
            return Get("LevelMap", () =>
            {
                var data = ScriptableObject.CreateInstance<LevelMapData>();
                data.mapStart = StartPiece("MapStart", Lane, Lane, 2);
                data.mapGoal = GoalPiece();
                data.mapFinal = FinishPiece("MapFinal", Lane, Lane, 2);
                data.mapFloorTurn2 = TurnPiece("MapFloorTurn2", Lane, 180f, 2);
                data.mapFloorTurn4 = TurnPiece("MapFloorTurn4", Lane, 270f, 2);
                data.mapFloorTurn6 = TurnPiece("MapFloorTurn6", Lane, 90f, 2);
                data.mapFloorTurn8 = TurnPiece("MapFloorTurn8", Lane, 0f, 2);
                data.unitSmallRoom = RoomPiece("UnitSmallRoom", 2).gameObject;
                data.unitBigRoom = RoomPiece("UnitBigRoom", 4).gameObject;
                data.tutorials = new[] { TutorialDrag(), TutorialDanger(), TutorialEnd() };
                data.bigRooms = new[] { BEasy1(), BEasy2(), BEasy3() };
                data.smallRooms = new[] { SEasy1(), SEasy2(), SEasy3() };
                return data;
            });
        }
    }

    // ----- pieces -----

    static GameObject GroundBox(string name, Transform parent, Vector3 position, Vector3 size)
    {
        var go = Box(name, parent, position, size, FloorMaterial, "Floor");
        go.layer = LayerMask.NameToLayer("ground");
        return go;
    }

    /// <summary>A floor (top at y = 0) with low walls along both long sides if asked.</summary>
    static void LevelFloor(Transform piece, float width, float length, bool walls)
    {
        GroundBox("floor", piece, new Vector3(0f, -0.5f, 0f), new Vector3(width, 1f, length));
        if (walls)
        {
            float x = width / 2f - 0.25f;
            GroundBox("wallLeft", piece, new Vector3(-x, 0.5f, 0f), new Vector3(0.5f, 1f, length));
            GroundBox("wallRight", piece, new Vector3(x, 0.5f, 0f), new Vector3(0.5f, 1f, length));
        }
    }

    /// <summary>count spawn points along the middle, each scaled to its share of the floor.</summary>
    static void SpawnPoints(Transform piece, float width, float length, int count)
    {
        float step = length / count;
        for (int i = 0; i < count; i++)
        {
            var point = Node("spawnPoint" + i, piece, 0f, 0f, -length / 2f + step * (i + 0.5f));
            point.transform.localScale = new Vector3(width, 1f, step);
            Add<BlockSpawnPoint>(point);
        }
    }

    /// <summary>A trigger box; its renderer hidden unless asked.</summary>
    static GameObject TriggerBox(string name, Transform parent, Vector3 position, Vector3 size, bool visible = false)
    {
        var go = Box(name, parent, position, size, Mat("trigger", new Color(1f, 1f, 1f, 0.3f)), "Untagged", true);
        go.GetComponent<MeshRenderer>().enabled = visible;
        return go;
    }

    static GameObject StartPiece(string name, float width, float length, int spawnPoints)
    {
        var piece = Node(name);
        LevelFloor(piece.transform, width, length, true);
        Add<GameStartPoint>(Node("startPoint", piece.transform));
        SpawnPoints(piece.transform, width, length, spawnPoints);
        return piece;
    }

    static GameObject GoalPiece()
    {
        var piece = Node("MapGoal");
        LevelFloor(piece.transform, Lane, Lane, true);
        SpawnPoints(piece.transform, Lane, Lane, 2);
        var target = Add<TargetNumberCtrl>(Node("targetNumber", piece.transform, 0f, 5f, 0f));
        var text = Node("text", target.transform);
        Add<MeshRenderer>(text).sharedMaterial = Mat("text", Color.white);
        target.textMesh = Add<TextMesh>(text);
        target.dangerMaterial = Mat("target_danger", new Color(0.9f, 0.2f, 0.2f));
        target.safeMaterial = Mat("target_safe", new Color(0.2f, 0.85f, 0.3f));
        return piece;
    }

    /// <summary>The finish: a CollideGameEnd line across the lane near the entry (a child of the
    /// piece, which gives its heading), its camera on a pivot, its text, a wall at the far end.</summary>
    static GameObject FinishPiece(string name, float width, float length, int spawnPoints)
    {
        var piece = Node(name);
        var t = piece.transform;
        LevelFloor(t, width, length, true);
        SpawnPoints(t, width, length, spawnPoints);
        var end = Add<CollideGameEnd>(TriggerBox("finishLine", t, new Vector3(0f, 2f, -length / 2f + 2f), new Vector3(width - 1f, 4f, 1f), true));
        end.pivot = Node("pivot", t, 0f, 1f, 0f);
        var cam = Node("finishCamera", end.pivot.transform, 0f, 3f, -6f);
        cam.transform.localEulerAngles = new Vector3(20f, 0f, 0f);
        end.finishCamera = Add<Camera>(cam);
        cam.SetActive(false);
        var text = Node("finishText", t, 0f, 5f, length / 2f - 2f);
        Add<MeshRenderer>(text).sharedMaterial = Mat("text", Color.white);
        end.textMesh = Add<TextMesh>(text);
        end.textMesh.text = "FINISH";
        GroundBox("endWall", t, new Vector3(0f, 2f, length / 2f - 0.25f), new Vector3(width, 4f, 0.5f));
        return piece;
    }

    /// <summary>A square turn floor, no walls; its CollideTurn trigger at the centre is turned to
    /// the new heading, thin across the incoming lane and long along the new one.</summary>
    static GameObject TurnPiece(string name, float size, float heading, int spawnPoints)
    {
        var piece = Node(name);
        LevelFloor(piece.transform, size, size, false);
        SpawnPoints(piece.transform, size, size, spawnPoints);
        var turn = TriggerBox("turnPoint", piece.transform, new Vector3(0f, 1.5f, 0f), new Vector3(1f, 3f, size), true);
        turn.transform.localEulerAngles = new Vector3(0f, heading, 0f);
        Add<CollideTurn>(turn);
        return piece;
    }

    /// <summary>An empty room of grid g with walls and spawn points.</summary>
    static Transform RoomPiece(string name, int grid)
    {
        var piece = Node(name);
        float length = grid * Lane;
        LevelFloor(piece.transform, Lane, length, true);
        SpawnPoints(piece.transform, Lane, length, grid == 4 ? 4 : 2);
        return piece.transform;
    }

    // ----- blocks -----

    static Material StoneMat
    {
        get { return Mat("stone", new Color(0.6f, 0.6f, 0.65f)); }
    }

    static Material GlassMat
    {
        get { return Mat("glass", new Color(0.6f, 0.85f, 1f, 0.6f)); }
    }

    static Material DangerMat
    {
        get { return Mat("danger", new Color(0.1f, 0.1f, 0.1f)); }
    }

    /// <summary>A Block box standing on y (its bottom), with a Rigidbody using gravity.</summary>
    static GameObject BlockCube(Transform parent, bool glass, float x, float z, Vector3 size, float y = 0f)
    {
        var go = Box(glass ? "Glass" : "Stone", parent, new Vector3(x, y + size.y / 2f, z), size, glass ? GlassMat : StoneMat, "Block");
        Add<Rigidbody>(go);
        Add<Block>(go).hitBlockMaterial = Mat("block_hit", new Color(1f, 0.95f, 0.6f));
        return go;
    }

    /// <summary>A BlockParent group at z of the room.</summary>
    static Transform BlockGroup(Transform room, string name, float z, bool glass)
    {
        var group = Node(name, room, 0f, 0f, z);
        Add<BlockParent>(group).blockType = glass ? BlockParent.BLOCK_TYPE.GLASS : BlockParent.BLOCK_TYPE.NORMAL;
        return group.transform;
    }

    /// <summary>Cubes of one size in a row across the lane at z of the group.</summary>
    static void BlockRow(Transform group, float z, float size, params float[] xs)
    {
        bool glass = group.GetComponent<BlockParent>().blockType == BlockParent.BLOCK_TYPE.GLASS;
        foreach (var x in xs)
        {
            BlockCube(group, glass, x, z, new Vector3(size, size, size));
        }
    }

    /// <summary>Danger-tagged static boxes off to the wheel's right, in a group of that name.</summary>
    static Transform DangerGroup(Transform room, string name, params float[] zs)
    {
        var group = Node(name, room);
        foreach (var z in zs)
        {
            Box("Danger", group.transform, new Vector3(4f, 0.75f, z), new Vector3(1.5f, 1.5f, 1.5f), DangerMat, "Danger");
        }
        return group.transform;
    }

    /// <summary>A BlockPack box in the lane at z; its package, a sibling (the pack destroys
    /// itself), is an inactive group of small blocks that appear where the pack stood.</summary>
    static void PackBlocks(Transform room, float z)
    {
        var pack = Box("BlockPack", room, new Vector3(0f, 1f, z), new Vector3(2f, 2f, 2f), Mat("pack", new Color(0.85f, 0.6f, 0.3f)), "Block");
        var body = Add<Rigidbody>(pack);
        body.isKinematic = true;
        body.useGravity = false;
        var package = Node("package", room, 0f, 0f, z);
        for (int i = 0; i < 6; i++)
        {
            BlockCube(package.transform, false, (i % 2 - 0.5f) * 0.7f, (i / 2 - 1) * 0.7f, new Vector3(0.6f, 0.6f, 0.6f));
        }
        package.SetActive(false);
        Add<BlockPack>(pack).package = package;
    }

    /// <summary>Two cubes side by side across the middle of the lane: the wheel meets both.</summary>
    static void BlockPair(Transform group, float z, float size)
    {
        BlockRow(group, z, size, -size / 2f - 0.05f, size / 2f + 0.05f);
    }

    // ----- tutorials and rooms -----
    // Most points stand across the middle of the lane, where the wheel runs unless steered; a few
    // stand off to the left; the danger boxes stand off to the right. The lane's left edge is free but
    // for BEasy1's wall.

    static GameObject TutorialDrag()
    {
        var room = RoomPiece("TutorialDrag", 4);
        var a = BlockGroup(room, "blocks", -12f, false);
        BlockRow(a, -4f, 2f, 0f);
        BlockRow(a, 0f, 1f, -2.5f, 2.5f);
        BlockRow(a, 4f, 2f, 0f);
        var b = BlockGroup(room, "blocksGlass", 10f, true);
        BlockRow(b, -3f, 1.5f, 0f);
        BlockRow(b, 0f, 1.5f, -3f, 3f);
        BlockRow(b, 3f, 1.5f, 0f);
        return room.gameObject;
    }

    static GameObject TutorialDanger()
    {
        var room = RoomPiece("TutorialDanger", 4);
        var a = BlockGroup(room, "blocks", -10f, false);
        BlockRow(a, -4f, 2f, 0f);
        BlockRow(a, 0f, 1.5f, -1f);
        BlockRow(a, 4f, 2f, 0f);
        var b = BlockGroup(room, "blocksGlass", 12f, true);
        BlockRow(b, -2f, 1.5f, 0f);
        BlockRow(b, 2f, 1.5f, -2.5f, 0f);
        // Not named "danger": MapGenerator hides that group up to this level, and this piece is
        // where the danger blocks are shown first.
        DangerGroup(room, "dangerTutorial", -14f, -2f, 8f, 18f);
        return room.gameObject;
    }

    static GameObject TutorialEnd()
    {
        var room = RoomPiece("TutorialEnd", 4);
        var a = BlockGroup(room, "blocks", -8f, false);
        BlockRow(a, -6f, 2f, 0f);
        BlockRow(a, -2f, 1f, -2f, 2f);
        BlockRow(a, 2f, 2f, 0f);
        BlockRow(a, 6f, 1.5f, 0f);
        PackBlocks(room, 12f);
        return room.gameObject;
    }

    static GameObject BEasy1()
    {
        var room = RoomPiece("BEasy1", 4);
        var a = BlockGroup(room, "blocks", -12f, false);
        BlockPair(a, -6f, 2f);
        BlockRow(a, -2f, 1.5f, 0f);
        BlockRow(a, -2f, 1f, -2.6f);
        BlockPair(a, 2f, 2f);
        BlockRow(a, 6f, 2f, 0f);
        var b = BlockGroup(room, "blocksGlass", 8f, true);
        BlockPair(b, -4f, 1.5f);
        BlockRow(b, 0f, 2f, 0f);
        BlockPair(b, 4f, 1f);
        PackBlocks(room, 17f);
        var area = Add<GameEffectArea>(TriggerBox("slowArea", room, new Vector3(0f, 2f, -12f), new Vector3(Lane - 1f, 4f, 12f)));
        area.type = GameEffectArea.EFFECT_TYPE.SLOW_DOWN;
        area.effectRatio = 0.5f;
        // A wall on the lane's left: a wheel steered into it stops short of it.
        GroundBox("wall", room, new Vector3(-3.75f, 1.5f, 0f), new Vector3(3.5f, 3f, 1f));
        // Crossing the trap line frees the glass blocks, which their group holds in place.
        var trap = Add<GameTriggeredTrap>(TriggerBox("trap", room, new Vector3(0f, 1.5f, 2f), new Vector3(Lane - 1f, 3f, 1f)));
        trap.triggerGroup = b.gameObject;
        trap.type = GameTriggeredTrap.TYPE.UNLOCK_BODY;
        return room.gameObject;
    }

    static GameObject BEasy2()
    {
        var room = RoomPiece("BEasy2", 4);
        var a = BlockGroup(room, "blocks", -10f, false);
        BlockPair(a, -6f, 1.5f);
        BlockRow(a, -2f, 2f, 0f);
        BlockPair(a, 2f, 1f);
        BlockRow(a, 2f, 1f, -2.6f);
        BlockPair(a, 6f, 2f);
        var b = BlockGroup(room, "blocksGlass", 14f, true);
        BlockRow(b, -4f, 2f, 0f);
        BlockPair(b, 0f, 2f);
        BlockRow(b, 4f, 2f, 0f);
        DangerGroup(room, "danger", -12f, 8f);
        Add<SpeedUpFloor>(TriggerBox("speedUp", room, new Vector3(0f, 0.25f, 4f), new Vector3(Lane - 1f, 0.5f, 3f), true)).speedTime = 1f;
        return room.gameObject;
    }

    static GameObject BEasy3()
    {
        var room = RoomPiece("BEasy3", 4);
        var a = BlockGroup(room, "blocksGlass", -12f, true);
        BlockPair(a, -6f, 2f);
        BlockRow(a, -2f, 1.5f, 0f);
        BlockPair(a, 2f, 2f);
        BlockPair(a, 6f, 1f);
        var b = BlockGroup(room, "blocks", 12f, false);
        BlockRow(b, -4f, 2f, 0f);
        BlockPair(b, 0f, 2f);
        BlockRow(b, 0f, 1f, -3.2f);
        BlockRow(b, 4f, 2f, 0f);
        DangerGroup(room, "danger", -4f, 18f);
        var area = Add<GameEffectArea>(TriggerBox("gravityArea", room, new Vector3(0f, 2f, 0f), new Vector3(Lane - 1f, 4f, 8f)));
        area.type = GameEffectArea.EFFECT_TYPE.GRAVITY;
        area.effectRatio = 0.3f;
        return room.gameObject;
    }

    static GameObject SEasy1()
    {
        var room = RoomPiece("SEasy1", 2);
        var a = BlockGroup(room, "blocks", 0f, false);
        BlockPair(a, -6f, 2f);
        BlockRow(a, -2f, 1.5f, 0f);
        BlockRow(a, -2f, 1f, -2.6f);
        BlockPair(a, 2f, 1.5f);
        BlockRow(a, 6f, 2f, 0f);
        return room.gameObject;
    }

    static GameObject SEasy2()
    {
        var room = RoomPiece("SEasy2", 2);
        var a = BlockGroup(room, "blocksGlass", -3f, true);
        BlockPair(a, -7f, 1.5f);
        BlockRow(a, -3f, 2f, 0f);
        BlockPair(a, 1f, 2f);
        DangerGroup(room, "danger", -6f, 6f);
        // Blocks that appear in the lane once the wheel crosses the trap line.
        var drop = BlockGroup(room, "trapBlocks", 8f, false);
        BlockRow(drop, 0f, 2f, 0f);
        BlockPair(drop, 2.5f, 1f);
        drop.gameObject.SetActive(false);
        var trap = Add<GameTriggeredTrap>(TriggerBox("trap", room, new Vector3(0f, 1.5f, 4f), new Vector3(Lane - 1f, 3f, 1f)));
        trap.triggerGroup = drop.gameObject;
        trap.type = GameTriggeredTrap.TYPE.ACTIVE;
        return room.gameObject;
    }

    static GameObject SEasy3()
    {
        var room = RoomPiece("SEasy3", 2);
        var a = BlockGroup(room, "blocks", -5f, false);
        BlockPair(a, -3f, 2f);
        BlockRow(a, 0f, 2f, 0f);
        BlockPair(a, 3f, 1.5f);
        PackBlocks(room, 6f);
        DangerGroup(room, "danger", 2f);
        return room.gameObject;
    }
}

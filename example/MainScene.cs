// Scene 0 as the engine would load it from the scene file that is not in the repository: camera,
// player, GameManager, the canvas with UIManager and the scene transition, both map generators,
// the model viewer and the sky, laid out from the prefabs.
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>Registers scene 0 and loads it, as the engine does at launch.</summary>
    public static void Launch()
    {
        Engine.RegisterScene(0, Build);
        Engine.LoadScene(0);
    }

    /// <summary>Lays out the scene: every object is set up inactive, then woken in order.</summary>
    public static void Build()
    {
        RenderSettings.skybox = Prefabs.SkyMaterial;

        var cameraObject = Root("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 8, -12);
        cameraObject.transform.eulerAngles = new Vector3(20, 0, 0);
        var camera = cameraObject.AddComponent<Camera>();
        var follow = cameraObject.AddComponent<BhvCameraFollow>();
        follow.followAtStart = false;
        follow.defaultRotation = new Vector3(50, 0, 0);
        cameraObject.AddComponent<BhvShake>();

        var player = Object.Instantiate(Prefabs.Player);
        player.name = "Player";
        var playerCtrl = player.GetComponent<PlayerCtrl>();
        playerCtrl.myCamera = camera;

        var managerObject = Root("GameManager");
        var manager = managerObject.AddComponent<GameManager>();
        manager.floorMaterial = Prefabs.FloorMaterial;
        manager.skyMaterial = Prefabs.SkyMaterial;
        manager.sceneSkinData = Prefabs.SceneSkins;
        manager.player = player.transform;
        manager.playerCtrl = playerCtrl;
        manager.cameraFollow = follow;

        var canvasObject = Root("Canvas");
        canvasObject.AddComponent<RectTransform>();
        var canvas = canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<UIManager>()._myUIPrefabsWindow = Prefabs.UIPrefabs;
        manager.mainCanvas = canvas;

        var transition = new GameObject("SceneTransition");
        transition.transform.SetParent(canvasObject.transform, false);
        var transitionCtrl = transition.AddComponent<SceneTransitionCtrl>();
        var effect = new GameObject("TransitionEffect");
        effect.transform.SetParent(transition.transform, false);
        effect.AddComponent<Image>();
        transitionCtrl.transitionEffect = effect.AddComponent<UITransitionEffect>();
        transitionCtrl.logo = new GameObject("Logo");
        transitionCtrl.logo.transform.SetParent(transition.transform, false);
        transitionCtrl.logo.AddComponent<Image>().sprite = new Sprite("logo");

        var mapObject = Root("MapGenerator");
        var map = mapObject.AddComponent<MapGenerator>();
        map.mapData = Prefabs.LevelMap;
        map.mapConfigCsv = Prefabs.RoomTable;
        map.itemKey = Prefabs.ItemKey;
        map.debug3DText = Prefabs.Debug3DText;
        map.MAP_DEBUG = false;
        map.SHOW_DEBUG_INFO = false;
        map.enabled = !MPopMapEditor.UseCustomMap;

        // The map editor's track is laid out apart from the level's, and is the next track while
        // the editor's custom map switch is on.
        var oldMapObject = Root("MapGeneratorOld");
        oldMapObject.transform.position = new Vector3(0, 0, 1000);
        var oldMap = oldMapObject.AddComponent<MapGeneratorOld>();
        oldMap.enabled = MPopMapEditor.UseCustomMap;
        oldMap.mapStart = Prefabs.MapStartOld;
        oldMap.mapFinal = Prefabs.MapFinalOld;
        oldMap.mapRush = Prefabs.MapRush;
        oldMap.text3D = Prefabs.Debug3DText;
        oldMap.itemKey = Prefabs.ItemKey;
        oldMap.mapJumper6 = Prefabs.MapJumper6;
        oldMap.mapJumper12 = Prefabs.MapJumper12;
        oldMap.mapFloorTurn2 = Prefabs.MapTurnOld2;
        oldMap.mapFloorTurn4 = Prefabs.MapTurnOld4;
        oldMap.mapFloorTurn6 = Prefabs.MapTurnOld6;
        oldMap.mapFloorTurn8 = Prefabs.MapTurnOld8;
        oldMap.mapUnit1Data = Prefabs.MapUnit1;
        oldMap.mapUnit2Data = Prefabs.MapUnit2;
        oldMap.mapUnit4Data = Prefabs.MapUnit4;
        oldMap.mapUnit8Data = Prefabs.MapUnit8;
        oldMap.mapBlocksData = Prefabs.MapBlocks;

        var viewer = Object.Instantiate(Prefabs.ModelViewer);
        viewer.name = "ModelViewer";
        viewer.transform.position = new Vector3(0, -100, 0);

        foreach (var root in new[] { managerObject, cameraObject, canvasObject, mapObject, oldMapObject })
        {
            root.SetActive(true);
        }
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}

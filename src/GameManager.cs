/*
 * Runs one level from the home screen to the result. Awake stores this scene's manager in the
 * static instance; on the first load of the process it also loads GameData and sets up ads, social
 * and vibration. Start picks a scene colour skin and opens the home window. StartGame opens the
 * in-game UI and moves the camera, then StartPlayerRun sets PLAYING, and from then on Update turns
 * point against pointTarget into progress. CheckFinishGame and FinishGame settle a win or a fail.
 * ResetGame saves and reloads the scene, which keeps the static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using DG.Tweening;
using Honeti;

using SolrotixUtils;
using AlneNo.Ads;
using AlneNo.GameSocial;
using AlneNo.Vibrations;

public class GameManager : MonoBehaviour
{
    public enum GAME_STATE
    {
        HOME,
        PAUSE,
        PLAYING,
        END,
    }

    public Material floorMaterial;
    public Material skyMaterial;
    public SceneSkinData sceneSkinData;

    public bool NOT_LOAD_SAVE;
    public float passLevelCondition = 0.3f;
    public GAME_STATE state;
    public static GameManager instance = null;

    MGameUICtrl gameUICtrl;

    public int point;
    public int pointMax;
    public int pointTarget;

    public Vector3 startPoint;
    public Vector3 finishPoint;

    public Transform player;
    public PlayerCtrl playerCtrl;
    public BhvCameraFollow cameraFollow;
    public Canvas mainCanvas;

    //Play Progress (percentage)
    public float mapProgress;

    /// <summary>
    /// Static, so it survives scene reloads. It counts NO_GOAL failures since the last win and
    /// lowers the pass condition in SetLevelCondition.
    /// </summary>
    static int failGameGoalCount;
    //when enter game,load game data
    static bool firstEnterGameLoad;



    public enum FAIL_REASON
    {
        NONE,
        HIT_BLACK_BLOCK,
        FALL_DOWN,
        NO_GOAL,
    }
    void Awake()
    {
        instance = this;

        if (!firstEnterGameLoad)
        {
            firstEnterGameLoad = true;

            GameData.Instance.LoadGameData();

            OpenAdManager.Instance.InitWithPreload();
            GameSocialManager.Instance.Init();
            VibrationController.Instance.Init();

        }
        else
        {
            // On later loads, a full-screen ad is requested again only if none is loaded.
            if (!OpenAdManager.Instance.isFullScreenAdLoaded)
            {
                OpenAdManager.Instance.LoadFullScreenVideoAd();
            }
        }
    }


    /// <summary>
    /// Set level Condition
    /// </summary>
    /// <param name="successProgress"></param>
    public void SetLevelCondition(float successProgress)
    {
        passLevelCondition = successProgress;

        if (failGameGoalCount >= 2)
        {
            // The multiplier falls 0.05 per failure beyond the second: with 3 failures, 0.4
            // becomes 0.4 × 0.85 = 0.34. At 20 failures the multiplier reaches 0.
            passLevelCondition *= ((0.9f) - ((failGameGoalCount - 2) * 0.05f));
        }
    }

    // Use this for initialization
    void Start()
    {
        // The random generator is seeded with the level number before the skin is drawn; levels 1
        // and below override the draw with skin 0.
        MyRandom.Instance.SetSeed(GameData.Instance.levels);

        var skin = MyRandom.Instance.RandomRange(0, sceneSkinData.skins.Length);
        if (GameData.Instance.levels <= 1)
        {
            skin = 0;
        }
        SetSceneSkin(skin);

        state = GAME_STATE.HOME;
        UIManager.Instance.CreateWindow<MHomeCtrl>();
    }

    public void UpdatePlayerSkin()
    {
        playerCtrl.UpdateSkin();
    }
    void Update()
    {
        // Recomputed every frame, so points that blocks add to pointMax in their Start calls are
        // included. A pointMax of 120 with a condition of 0.3 gives a target of 36.
        pointTarget = Mathf.RoundToInt(pointMax * passLevelCondition);
        if (!player)
        {
            return;
        }

        if (state != GAME_STATE.PLAYING)
        {
            return;
        }
        // Progress is the share of the target, capped at 1. A target of 0 with points above 0
        // gives infinity, which the cap turns into 1.
        float p = ((float)point) / pointTarget;
        if (p > 1)
        {
            p = 1;
        }
        mapProgress = p;

        if (gameUICtrl)
        {
            gameUICtrl.cubeCount = point;
            gameUICtrl.progress = mapProgress;
            // fullProgress is the share of all points in the level, not of the target.
            gameUICtrl.fullProgress = (float)point / pointMax;
        }


    }
    public void SetSceneSkin(int index)
    {
        // Clamping maps any out-of-range index to the first or last skin; the floor material and
        // the skybox are changed in place.
        index = Mathf.Clamp(index, 0, sceneSkinData.skins.Length - 1);
        var s = sceneSkinData.skins[index];
        floorMaterial.color = s.floorColor;
        RenderSettings.skybox.SetColor("_Tint", s.skyTintColor);
        RenderSettings.skybox.SetFloat("_Exposure", s.skyExposure);
    }
    public void GetKey(Vector3 position)
    {
        gameUICtrl.GetkeyFromWorld(position);
    }

    public void GetBlockScore(Vector3 position, int score)
    {
        if (!gameUICtrl)
        {
            return;
        }
        gameUICtrl.GetPointFromWorld(position, score);
    }

    public void StartGame()
    {
        VibrationController.Instance.Haptic(HapticTypes.LightImpact);
        gameUICtrl = UIManager.Instance.CreateWindow<MGameUICtrl>();
        gameUICtrl.Init();
        gameUICtrl.nowLevel = GameData.Instance.levels;
        gameUICtrl.nextLevel = GameData.Instance.levels + 1;
        gameUICtrl.cubeCount = 0;
        gameUICtrl.progress = 0;
        gameUICtrl.keyCount = GameData.Instance.keys;

        // The camera turns to a 50° pitch in 0.5 s and moves to a fixed spot in 1 s. Only when the
        // move completes does it follow the player at that same offset and the run start, so state
        // does not become PLAYING before then.
        cameraFollow.transform.DORotate(new Vector3(50, 0, 0), 0.5f);
        cameraFollow.transform.DOMove(new Vector3(0, 15.93f, -15.11f), 1).onComplete += () =>
         {
             cameraFollow.Follow(player.transform, new Vector3(0, 15.93f, -15.11f));
             StartPlayerRun();
         };
        AnalyticsEvent.LevelStart(GameData.Instance.levels, new Dictionary<string, object> { { "target", pointTarget }, { "max", pointMax } });
    }
    public void StartPlayerRun()
    {
        state = GAME_STATE.PLAYING;

        AudioManager.Instance.Play("drift_start", .5f);
    }

    public void CheckFinishGame(bool isWin, FAIL_REASON reason = FAIL_REASON.NONE)
    {
        //check cubeCount Win 
        if (isWin)
        {
            //check game Rule
            if (point >= pointTarget)
            {
                FinishGame(true, FAIL_REASON.NONE);
            }
            else
            {
                // Reaching the finish with point below pointTarget is reported as a NO_GOAL
                // failure.
                FinishGame(false, FAIL_REASON.NO_GOAL);
            }
        }
        else
        {
            FinishGame(false, reason);
        }
    }

    public void FinishGame(bool isWin, FAIL_REASON reason = FAIL_REASON.NONE)
    {
        state = GAME_STATE.END;
        if (isWin)
        {
            AnalyticsEvent.LevelComplete(GameData.Instance.levels, new Dictionary<string, object> { { "point", point }, { "target", pointTarget }, { "percentage", (float)point / pointTarget } });

            // A win clears the goal-failure count, advances the level and saves before the result
            // window opens; the leaderboard receives the new level number.
            failGameGoalCount = 0;

            GameData.Instance.levels++;
            GameData.Instance.SaveGameData();
            var ui = UIManager.Instance.CreateWindow<MGameFinish>();
            // gameUICtrl is used without a check here, so FinishGame expects StartGame to have
            // run.
            gameUICtrl.progress = 1;
            ui.Init(point);

            GameSocialManager.Instance.ReportScore(GameData.Instance.levels, GameSocialConfig.BOARD_ID_LEVEL);
        }
        else
        {

            AnalyticsEvent.LevelFail(GameData.Instance.levels,
                new Dictionary<string, object> { { "point", point }, { "target", pointTarget }, { "reason", reason.ToString() }, { "percentage", (float)point / pointTarget } });

            // A failure costs a key when curLevelGetKey is set, and the count never goes below 0.
            if (GameData.Instance.curLevelGetKey)
            {
                GameData.Instance.keys--;
                if (GameData.Instance.keys <= 0)
                {
                    GameData.Instance.keys = 0;
                }
            }
            if (reason == FAIL_REASON.NO_GOAL)
            {
                failGameGoalCount++;
            }
            //fail
            var ui = UIManager.Instance.CreateWindow<MGameFail>();
            gameUICtrl.progress = 0;
            string content = "";
            // NONE matches no case, so the window gets no localized reason.
            switch (reason)
            {
                case FAIL_REASON.NO_GOAL:
                    content = I18N.instance.getValue("^fail_no_goal");
                    break;
                case FAIL_REASON.HIT_BLACK_BLOCK:
                    content = I18N.instance.getValue("^fail_danger_block");
                    break;
                case FAIL_REASON.FALL_DOWN:
                    content = I18N.instance.getValue("^fail_fall_down");
                    break;
            }
            ui.Init(content);
        }
    }

    public void ResetGame()
    {
        // An ad is shown and the data saved first. Once the fade-out finishes, the same scene is
        // reloaded by its build index.
        OpenAdManager.Instance.ShowFullScreenVideoAd(true);
        GameData.Instance.SaveGameData();
        SceneTransitionCtrl.Instance.FadeOut(delegate
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        });
    }

    void OnGUI()
    {
    }
}

/*
 * Controls the home screen. It shows coins, keys and the level number from GameData, with a boss
 * look on every fifth level. Button presses go to popups, the leaderboard or game start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using SolrotixUtils;
using AlneNo.GameSocial;

public class MHomeCtrl : MonoBehaviour {
    public Text levelText;
    public UISwitchChild keyGroup;
    public UIRollNumber goldRoll;

    public GameObject bossEffect;
    public GameObject titlePic;

    /// <summary>
    /// Starts at 0, so the first frame with a nonzero balance updates the roll.
    /// </summary>
    private int lastCoin;

    private void Start () {
        UpdateData ();
        BossLevelStart ();
    }

    private void Update () {
        // Polls the coin balance each frame and sets the roll target only when it changes.
        if (GameData.Instance.coins != lastCoin) {
            lastCoin = GameData.Instance.coins;
            goldRoll.targetValue = GameData.Instance.coins;
        }
    }

    private void BossLevelStart () {
        // Only levels that are multiples of 5 swap the title for the boss effect and sound.
        if (GameData.Instance.levels % 5 != 0) {
            return;
        }
        titlePic.SetActive (false);

        bossEffect.SetActive (true);
        bossEffect.transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.5f, 10, 1);

        AudioManager.Instance.Play ("boss_level");
    }

    private void OnEnable () {
        UpdateData ();
    }

    /// <summary>
    /// Each widget is optional and checked before use. This runs on both OnEnable and Start.
    /// </summary>
    public void UpdateData () {
        if (goldRoll) {
            goldRoll.targetValue = GameData.Instance.coins;
        }
        if (keyGroup) {
            keyGroup.index = GameData.Instance.keys;
        }
        if (levelText) {
            levelText.text = GameData.Instance.levels.ToString ();
            var uiSwitchChild = levelText.GetComponentInParent<UISwitchChild> ();
            uiSwitchChild.index = GameData.Instance.levels % 5 == 0 ? 1 : 0;
        }
    }

    //===== 按钮点击事件 =====
    public void OnButtonDown (string type) {
        AudioManager.Instance.Play ("btn_click");
        switch (type) {
            case "editor":
                UIManager.Instance.CreateWindow<MPopMapEditor> ();
                break;
            case "level":
                break;
            case "share":
                break;
            case "rank":
                // The leaderboard opens only on the iPhone player; other platforms do nothing.
                if (Application.platform == RuntimePlatform.IPhonePlayer) {
                    GameSocialManager.Instance.ShowLeaderboardUI ();
                }
                break;
            case "start":
                // Start works only from the HOME state; the home screen is destroyed before the
                // game starts.
                if (GameManager.instance.state == GameManager.GAME_STATE.HOME) {
                    Destroy (gameObject);
                    GameManager.instance.StartGame ();
                }
                break;
            case "setting":
                UIManager.Instance.CreateWindow<MPopSetting> ();
                break;
            case "shop":
                UIManager.Instance.CreateWindow<MPopShopCtrl>().Init();
                break;
            default: break;
        }
    }
}

/*
 * Runs the level-complete reward screen. Init adds the reward to the saved cube total at once,
 * then drives a display-only count (cubeCount) that climbs as coin sprites fly from the cube to
 * the gift one by one. After the last coin lands, OnFinishReward picks which single button to
 * show: open the gift when the total reaches the goal, open the chest when three keys are held, or
 * cancel otherwise. OnButtonDown then leads to the gold window, the chest room or a game reset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using AlneNo.Ads;
using SolrotixUtils;

public class MGameFinish : MonoBehaviour {
    public GameObject sourceCoin;
    public GameObject cube;
    public GameObject target;
    public GameObject gift;

    public UIRollNumber cubeRollText;
    public UIRollCustom giftSlider;
    public GameObject giftSliderText;

    [Header ("===== 按钮显示 =====")]
    public GameObject btnCancel;
    public GameObject btnOpenChest;
    public GameObject btnOpenGift;

    [Header ("===== 钥匙显示 =====")]
    public GameObject uiKeyGroup;
    public ParticleSystem uiKeyGetParticles;

    /// <summary>
    /// Number of coin sprites to fly; Init sets it to the reward clamped to 0..20.
    /// </summary>
    private int generateCount = 20;
    private int preCubeCount = 100;
    private float rewardCubes = 123f;
    /// <summary>
    /// Animated cube total shown on the slider, starting at the pre-reward total; the saved total
    /// is already final.
    /// </summary>
    private float cubeCount = 100f; //  节省性能不用thisCubeCount
    /// <summary>
    /// Cube goal that fills the gift slider and unlocks the gift button.
    /// </summary>
    private int targetCubeCount = 2000;

    public void Init (int rewardCubes) {
        preCubeCount = GameData.Instance.cubes;
        cubeCount = preCubeCount;
        this.rewardCubes = rewardCubes;
        // The saved total is updated before any animation runs, so the animation only changes what
        // is displayed.
        GameData.Instance.cubes = rewardCubes + preCubeCount;

        // Worked example: a reward of 7 gives 7 coins, 35 gives 20, and 0 gives no coins, so
        // CubeToGift spawns nothing.
        generateCount = Mathf.FloorToInt (Mathf.Clamp (this.rewardCubes, 0, 20));
        cubeRollText.ForceSetValue (this.rewardCubes);

        //===== 对齐滚动条视觉 =====
        float vaule = cubeCount / targetCubeCount;
        // Any non-empty fraction below 0.1 is raised to 0.1 so the bar stays visible. For example,
        // 100/2000 = 0.05 is shown as 0.1, while 0 stays empty.
        if (vaule > 0 && vaule < 0.1f) {
            vaule = 0.1f;
        }
        giftSlider.targetValue = vaule;
        giftSliderText.GetComponent<Text> ().text = cubeCount + "/" + targetCubeCount;

        // The coin flight starts after one second; the key display is set up right away.
        Invoke ("CubeToGift", 1f);
        ShowKeyGet ();
    }

    private void Start () {
        btnCancel.SetActive (false);
        btnOpenChest.SetActive (false);
        btnOpenGift.SetActive (false);
        AudioManager.Instance.Play ("game_win");
    }

    /// <summary>
    /// Sets the key row to the held key count. If this level awarded a key, particles burst on the
    /// newest slot (index keys-1) and the flag is cleared so the burst plays only once; otherwise
    /// the whole row is hidden.
    /// </summary>
    private void ShowKeyGet () {
        int keyCount = GameData.Instance.keys;
        uiKeyGroup.GetComponent<UISwitchChild> ().index = keyCount;
        if (GameData.Instance.curLevelGetKey && keyCount >= 1) {
            Transform child = uiKeyGroup.transform.GetChild (keyCount - 1);
            uiKeyGetParticles.transform.position = child.transform.position;
            uiKeyGetParticles.Play ();
            GameData.Instance.curLevelGetKey = false;
        } else {
            uiKeyGroup.SetActive (false);
        }
    }

    /// <summary>
    /// Each coin first bursts to a random point 50 to 150 units from the cube, starting 0.1 s after
    /// the previous coin, then flies to the target.
    /// </summary>
    private void CubeToGift () {
        int count = generateCount;
        // The reward counter rolls down to zero while the coins leave it.
        cubeRollText.targetValue = 0;
        for (int i = 0; i < count; i++) {
            GameObject coin = Instantiate (sourceCoin);
            int angle = Random.Range (0, 360);
            int distance = Random.Range (50, 150);
            float offX = Mathf.Cos (angle * Mathf.Deg2Rad) * distance;
            float offY = Mathf.Sin (angle * Mathf.Deg2Rad) * distance;

            // The coin is parented without keeping its world position, then placed exactly on the
            // cube.
            coin.transform.SetParent (sourceCoin.transform.parent.transform, false);
            coin.transform.position = cube.transform.position;
            coin.transform.DOMove (cube.transform.position + new Vector3 (offX, offY), 0.5f).SetDelay (i * 0.1f).OnComplete (() => {
                //===== 获得方块音效 =====
                AudioManager.Instance.Play ("collect_block");
                coin.transform.DOMove (target.transform.position, 0.35f).OnComplete (() => {
                    // Checks that the coin still exists before it is counted.
                    if (coin.gameObject) {
                        OnCubeComplete (coin.gameObject);
                    }
                });
            });
        }

        // Timed to the last coin's arrival. With 20 coins the last one starts at 1.9 s and lands
        // 0.5 + 0.35 s later at 2.75 s, which equals 20 × 0.1 + 0.75.
        Invoke ("OnFinishReward", count * 0.1f + 0.75f);
    }

    //  金币动画结束
    private void OnCubeComplete (GameObject gameObject) {
        Destroy (gameObject);
        gift.transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.1f, 10, 1);
        // Each coin adds an equal share, so all coins together add the whole reward. For example,
        // 35 cubes over 20 coins gives 1.75 per coin. This never runs with zero coins, because no
        // coin is spawned then.
        float addCount = rewardCubes / generateCount;
        cubeCount += addCount;

        // Capped so the text never reads above the goal, such as 2100/2000.
        if (cubeCount > targetCubeCount) {
            cubeCount = targetCubeCount;
        }

        giftSliderText.GetComponent<Text> ().text = (Mathf.RoundToInt (cubeCount) + "/" + targetCubeCount);
        //===== 对齐滚动条视觉 =====
        float vaule = cubeCount / targetCubeCount;
        if (vaule > 0 && vaule < 0.1f) {
            vaule = 0.1f;
        }
        giftSlider.targetValue = vaule;
    }

    //===== 所有Cube动画结束、播放Gift动画 =====
    private void OnFinishReward () {
        // Uses the arithmetic total, not the animated cubeCount, so the choice does not depend on
        // the tweens.
        if ((preCubeCount + rewardCubes) >= targetCubeCount) { //  领完Gift
            //===== 播放Gift完成音效 =====
            AudioManager.Instance.Play ("complete_gift");

            btnCancel.SetActive (false);
            btnOpenChest.SetActive (false);
            btnOpenGift.SetActive (true);

            // The button grows from zero to full size with a half-second delay.
            btnOpenGift.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.9f).SetDelay (0.5f).SetEase (Ease.InOutBack).From (new Vector3 (0, 0, 0));
        } else if (GameData.Instance.keys >= 3) {
            //===== 播放Gift完成音效 =====
            AudioManager.Instance.Play ("complete_gift");

            btnCancel.SetActive (false);
            btnOpenChest.SetActive (true);
            btnOpenGift.SetActive (false);

            btnOpenChest.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.9f).SetDelay (0.5f).SetEase (Ease.InOutBack).From (new Vector3 (0, 0, 0));
        } else {
            btnCancel.SetActive (true);
            btnOpenChest.SetActive (false);
            btnOpenGift.SetActive (false);
        }
    }

    //===== 按钮事件 =====
    public void OnButtonDown (string type) {
        AudioManager.Instance.Play ("btn_click");
        // The gift shrinks away on every button press, including cancel.
        gift.transform.DOScale (new Vector3 (0, 0, 0), 0.3f).SetEase (Ease.InBack);
        Transform animateButton = null;
        switch (type) {
            case "chest":
                animateButton = btnOpenChest.transform;
                GetComponent<UIPopAnimate> ().PopEnd (() => {
                    UIManager.Instance.CreateWindow<MChestRoom> ();
                });
                break;
            case "gift":
                animateButton = btnOpenGift.transform;
                // The cube total is reset and saved before the gold window opens.
                GameData.Instance.cubes = 0;
                GameData.Instance.SaveGameData ();
                GetComponent<UIPopAnimate> ().PopEnd (() => {
                    UIManager.Instance.CreateWindow<MGetGold> ().Init (Random.Range(GameConfig.GiftGoldRange[0], GameConfig.GiftGoldRange[1]));
                });
                break;
            case "cancel":
                GetComponent<UIPopAnimate> ().PopEnd (() => { GameManager.instance.ResetGame (); });
                break;
        }
        // Cancel leaves animateButton null, so no button is punched.
        if (animateButton) {
            // Resetting the scale first makes the punch always start from full size.
            animateButton.localScale = new Vector3 (1, 1, 1);
            animateButton.DOPunchScale (new Vector3 (0.1f, 0.1f, 0f), 0.3f, 10, 0.5f).SetEase (Ease.InOutSine);
        }
    }

    private void Update () {

    }
}

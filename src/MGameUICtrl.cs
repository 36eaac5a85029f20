/*
 * Runs the in-game HUD: progress bar and percent text, current and next level labels, key slots
 * and the collected-points counter. World positions of scoring events are mapped onto the canvas,
 * and floating "+N" labels from the pool fly to the counter. Score popups are throttled: calls
 * within 0.1 s of the last label are summed into one pending total, which Update flushes when the
 * timer runs out. Collected keys fly as cloned icons to their slot and raise GameData.keys when
 * the tween finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SolrotixUtils;

public class MGameUICtrl : MonoBehaviour {
    [SerializeField]
    private BhvEasyPool textPool;
    [SerializeField]
    private UIRollCustom rollBar;
    [SerializeField]
    private Text nowLevelText;
    [SerializeField]
    private Text nextLevelText;
    [SerializeField]
    private Text progressText;
    [SerializeField]
    public UISwitchChild keyGroups;
    [SerializeField]
    private UIRollNumber collectRollNumber;

    [Header ("===== EFFECT =====")]
    [SerializeField]
    private ParticleSystem getKeyEffect;

    private float _progress;
    private float _fullProgress;
    private int _nowLevel;
    private int _nextLevel;
    private int _keyCount;
    private int _cubeCount;

    //等待创建文字时间，小于0开始创建，为了优化性能不对文字creat类型的对象进行限制，用间隔来控制
    float waitCreateTextTime = waitCreateTextTimeMax;
    const float waitCreateTextTimeMax = 0.1f;
    /// <summary>
    /// Score and latest position held back during the countdown.
    /// </summary>
    int waitCreatePointCount;
    Vector3 waitCreatePointPosition;

    public float progress {
        get {
            return _progress;
        }
        set {
            _progress = Mathf.Clamp (value, 0, 1);
            rollBar.targetValue = value;
        }
    }
    public float fullProgress {
        get {
            return _fullProgress;
        }
        set {
            _fullProgress = Mathf.Clamp (value, 0, 1);
            // The text floors the percentage, so 0.456 shows "45%".
            progressText.text = Mathf.FloorToInt (value * 100) + "%";
        }
    }
    public int nowLevel {
        get {
            return _nowLevel;
        }
        set {
            _nowLevel = value;
            var uiSwitchChild = nowLevelText.GetComponentInParent<UISwitchChild> ();
            // Every fifth level uses the second child, for example for a boss look: level 10 gives
            // 1 and level 11 gives 0.
            uiSwitchChild.index = value % 5 == 0 ? 1 : 0;
            nowLevelText.text = value.ToString ();
        }
    }
    public int nextLevel {
        get {
            return _nextLevel;
        }
        set {
            _nextLevel = value;
            var uiSwitchChild = nextLevelText.GetComponentInParent<UISwitchChild> ();
            uiSwitchChild.index = value % 5 == 0 ? 1 : 0;
            nextLevelText.text = value.ToString ();
        }
    }
    public int keyCount {
        get {
            return _keyCount;
        }
        set {
            // The stored count is kept within 0..3.
            _keyCount = Mathf.Clamp (value, 0, 3);
            keyGroups.index = value;
        }
    }
    public int cubeCount {
        get {
            return _cubeCount;
        }
        set {
            _cubeCount = value;
            collectRollNumber.targetValue = value;
        }
    }

    /// <summary>
    /// Converts a world point to a point on the canvas plane. It goes through screen space with the
    /// main camera, then back onto the canvas rectangle using the canvas camera.
    /// </summary>
    public Vector3 GetPositionFromWorld (Vector3 position) {
        Vector3 anipos = new Vector3 ();
        //世界位置转UI位置
        Canvas canvas = GetComponentInParent<Canvas> ();
        RectTransformUtility.ScreenPointToWorldPointInRectangle (canvas.transform as RectTransform, Camera.main.WorldToScreenPoint (position), canvas.worldCamera, out anipos);
        return anipos;
    }

    private void Update () {
        if (waitCreateTextTime >= 0) {
            waitCreateTextTime -= Time.deltaTime;
            // When the countdown first drops below zero and scores are pending, it flushes them.
            // The score argument is 0 so that only the pending sum is shown.
            if (waitCreateTextTime < 0 && waitCreatePointCount > 0) {
                GetPointFromWorld (waitCreatePointPosition, 0);
            }
        }
    }
    /// <summary>
    /// Trace: with the timer negative, a score of 5 shows "+5" at once and restarts the 0.1 s
    /// window. Scores of 3 and 4 inside that window become pending (7, at the last position).
    /// Update then shows one "+7". If nothing is pending, the timer stays negative and the next
    /// score shows at once.
    /// </summary>
    public void GetPointFromWorld (Vector3 position, int score) {
        if (waitCreateTextTime >= 0) {
            waitCreatePointCount += score;
            waitCreatePointPosition = position;
            return;
        } else {
            waitCreateTextTime = waitCreateTextTimeMax;
            score += waitCreatePointCount;
            waitCreatePointCount = 0;
            Vector3 anipos = GetPositionFromWorld (position);
            GameObject popcoin = textPool.Get ();
            //修改起始位置
            popcoin.transform.position = anipos + new Vector3 (0, 100, 0);
            popcoin.transform.localScale = new Vector3 (2, 2, 2);
            Text label = popcoin.GetComponent<Text> ();
            if (label) {
                label.text = "+" + score;
                // Totals above 30 are tinted red-orange.
                if (score > 30) {
                    label.color = new Color32 (255, 45, 0, 255);
                } else {
                    label.color = new Color (255, 255, 255, 255);
                }
                // Points are added when the label appears, but the counter only catches up when
                // the label reaches it.
                GameManager.instance.point += score;
                ///设置动画起始点
                float delay = Random.Range (0, 0.5f);
                label.DOFade (0, 0.3f).SetDelay (delay).From (1).SetEase (Ease.InOutSine);
                label.transform.DOScale (new Vector3 (0.3f, 0.3f, 0.3f), 1.4f + delay).From (new Vector3 (2f, 2f, 2f));
                label.transform.DOLocalMove (collectRollNumber.transform.localPosition, 0.3f + delay, false).SetEase (Ease.InBack).onComplete = delegate () {
                    cubeCount = GameManager.instance.point;
                    // The label goes back to the pool with a delay of 0.8.
                    textPool.Put (label.gameObject, 0.8f);
                };
            }
        }
    }

    /// <summary>
    /// Flies a copy of the first key icon from the world position to the slot at the current key
    /// count. The count rises only when the final scale tween ends, 1 s later, so the slot is read
    /// before the increment.
    /// </summary>
    public void GetkeyFromWorld (Vector3 position) {
        Vector3 anipos = GetPositionFromWorld (position);
        Vector3 keyPos = keyGroups.GetChildPosition (GameData.Instance.keys);
        Transform sprite = Instantiate (keyGroups.transform.GetChild (0));
        sprite.GetComponent<UIFrameIndex> ().index = 1;
        sprite.transform.position = anipos;
        // Reparenting keeps the world position just set.
        sprite.SetParent (transform);
        sprite.DOMove (keyPos, 0.8f).SetEase (Ease.InOutSine);

        sprite.transform.localScale = new Vector3 (2, 2, 2);
        // The key spins from 720 degrees down to zero while it flies.
        sprite.DOLocalRotate (new Vector3 (), 0.8f, RotateMode.FastBeyond360).SetEase (Ease.InBack).From (new Vector3 (0f, 0f, 720f));
        getKeyEffect.transform.position = keyPos;

        //最后销毁物体
        sprite.DOScale (new Vector3 (1, 1, 1), 0.5f)
            .SetDelay (0.5f)
            .SetEase (Ease.InOutSine)
            .onComplete += delegate () {
                Destroy (sprite.gameObject);
                GameData.Instance.keys += 1;
                keyCount = GameData.Instance.keys;
                // 震动动画
                keyGroups.transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.5f, 10, 1);
                getKeyEffect.Play ();
                AudioManager.Instance.Play ("open_gift");
            };
    }

    public void Init () {

    }
}

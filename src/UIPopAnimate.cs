/*
 * Plays an entrance and an exit animation for a panel. Awake makes sure a CanvasGroup exists,
 * because both animations fade it. The entrance fades `darkImage` and the group in, puts `content`
 * into an offset start state for the chosen mode, and tweens it back to its rest state. When that
 * tween completes and auto-end is on, the exit is scheduled after `delayEndTime`. The exit fades
 * the group out, tweens `content` away, and can destroy the GameObject and run a one-shot
 * callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 面板UI进入时的动画播放脚本
/// 注意Unity UI的scale放缩实质是canvas整体的，对UI相关属性进行改变必须基于RectTransform的相关属性
/// 
/// 如果需要伸缩则需要改变RecarTransform的localScale，而不是transfrom的localScale
/// 移动位置改变RecarTransform的localPosition或者Position或者anchoredPosition，而不是transfrom的localposition/position
/// 透明度改变CanvasGroup的Alpha，而不是Image的Alpha
/// </summary>
[AddComponentMenu("UI/Behavior/PopAnimate")]
public class UIPopAnimate : MonoBehaviour
{

    /// <summary>
    /// The entrance fades this image from 0 back to whatever alpha it had when the entrance
    /// started.
    /// </summary>
    [Header("=====  动画目标  =====")]
    [Tooltip("弹窗动画")]
    public Image darkImage;

    /// <summary>
    /// This object must have a RectTransform, because both animations read its local position in
    /// every mode.
    /// </summary>
    [Tooltip("动画播放的目标")]
    public GameObject content;

    #region 动画选项
    [Header("=====  进入动画  =====")]
    [Tooltip("是否在一开始就播放动画")]
    public bool isAutoStartAnimate = true;
    public ANIMATE_STATE animatePopIn = ANIMATE_STATE.SCALE;
    public Ease easePopIn = Ease.InOutBack;
    [Range(0, 5)]
    public float speedPopIn = 0.5f;
    /// <summary>
    /// One fraction drives every mode: 0.3 starts a scale at 0.7, a spread at 2.5, a rotation at
    /// -72 degrees, and a move 30% of the screen away.
    /// </summary>
    [Range(0, 1)]
    [Tooltip("播放动画前的初始值比例调整")]
    public float easeValuePopIn = 0.3f;
    [Header("=====  离开动画  =====")]
    [Tooltip("是否结束播放动画")]
    public bool isAutoEndAnimate = true;
    public ANIMATE_STATE animatePopOut = ANIMATE_STATE.SCALE;
    public Ease easePopOut = Ease.InOutBack;
    [Range(0, 5)]
    public float speedPopOut = 0.5f;
    [Range(0, 1)]
    [Tooltip("播放动画完成后的值比例调整")]
    public float easeValuePopOut = 0.3f;

    [Header("=====  自动销毁  =====")]
    [Tooltip("自动播放延迟的时间")]
    public float delayEndTime = 0.5f;
    [Tooltip("动画播放完毕后是否直接销毁")]
    public bool isFadeOutDestroy = true;
    #endregion

    #region 渐变目标
    /// <summary>
    /// Both animations fade this shared group, so Awake must have set it before either one runs.
    /// </summary>
    private CanvasGroup canvasGroup;
    #endregion

    /// <summary>
    /// 按钮动画状态表
    /// </summary>
    public enum ANIMATE_STATE
    {
        /// <summary>
        /// NONE and FADE have no case of their own and take the default branch in both animations.
        /// </summary>
        NONE,
        FADE,
        SCALE,
        SPREAD,
        ROTATE_X,
        ROTATE_Y,
        ROTATE_Z,
        MOVE_UP,
        MOVE_DOWN,
        MOVE_RIGHT,
        MOVE_LEFT,
    }

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // The group is added when missing, so a prefab works without one.
        if (!canvasGroup) canvasGroup = gameObject.AddComponent<CanvasGroup>();
        if (isAutoStartAnimate)
        {
            OnPlayAnimationIn();
        }
    }

    void OnPlayAnimationIn()
    {
        var image = darkImage;
        var con = content;
        var speed = speedPopIn;
        //================= 渐变实现 ================
        var value = image ? image.color.a : 0;
        if (image)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.DOFade(value, speed);//正常渐变，不用回调不用callback
        }
        //================= 渐变实现 ================
        //用tween插值而不用Lerp插值，防止帧数不够快
        canvasGroup.alpha = 0;
        // The alpha is tweened over `speed` seconds rather than stepped per frame, so its timing
        // does not depend on frame rate.
        DOTween.To(() => { return canvasGroup.alpha; }, x => canvasGroup.alpha = x, 1, speed);
        //================= 缩放实现 ================
        float easeValue = easeValuePopIn;
        RectTransform contentRect = con.GetComponent<RectTransform>();
        // Move offsets are in screen pixels; at a height of 1080 and 0.3, the panel moves 324
        // units.
        float downHeight = Screen.height * easeValue;
        float downWidth = Screen.width * easeValue;
        // The rest position is captured before any offset so that the move tweens return to it.
        var localpos = contentRect.localPosition;
        Tween tween = null;
        switch (animatePopIn)
        {
            case ANIMATE_STATE.SCALE:
                con.transform.localScale = new Vector3(1 - easeValue, 1 - easeValue, 1 - easeValue);
                tween = con.transform.DOScale(1, speed).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.SPREAD:
                // SPREAD starts enlarged and shrinks to 1: 0.3 * 5 + 1 = 2.5.
                con.transform.localScale = new Vector3(easeValue * 5 + 1, easeValue * 5 + 1, easeValue * 5 + 1);
                tween = con.transform.DOScale(1, speed).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.ROTATE_X:
                // 360 * (0.3 - 0.5) = -72 degrees; FastBeyond360 lets the rotation back to zero
                // take the full path.
                con.transform.localEulerAngles = new Vector3(360 * (easeValue - 0.5f), 0, 0);
                tween = con.transform.DOLocalRotate(Vector3.zero, speed, RotateMode.FastBeyond360).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.ROTATE_Y:
                con.transform.localEulerAngles = new Vector3(0, 360 * (easeValue - 0.5f), 0);
                tween = con.transform.DOLocalRotate(Vector3.zero, speed, RotateMode.FastBeyond360).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.ROTATE_Z:
                con.transform.localEulerAngles = new Vector3(0, 0, 360 * (easeValue - 0.5f));
                tween = con.transform.DOLocalRotate(Vector3.zero, speed, RotateMode.FastBeyond360).SetEase(easePopIn);
                break;

            case ANIMATE_STATE.MOVE_UP:
                // MOVE_UP starts below the rest position and rises into place; the other moves
                // mirror this on their own axis.
                contentRect.localPosition = new Vector3(contentRect.localPosition.x, contentRect.localPosition.y - downHeight, contentRect.localPosition.z);
                tween = contentRect.DOLocalMoveY(localpos.y, speed).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_DOWN:
                contentRect.localPosition = new Vector3(contentRect.localPosition.x, contentRect.localPosition.y + downHeight, contentRect.localPosition.z);
                tween = contentRect.DOLocalMoveY(localpos.y, speed).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_LEFT:
                contentRect.localPosition = new Vector3(contentRect.localPosition.x + downWidth, contentRect.localPosition.y, contentRect.localPosition.z);
                tween = contentRect.DOLocalMoveX(localpos.x, speed).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_RIGHT:
                contentRect.localPosition = new Vector3(contentRect.localPosition.x - downWidth, contentRect.localPosition.y, contentRect.localPosition.z);
                tween = contentRect.DOLocalMoveX(localpos.x, speed).SetEase(easePopIn);
                break;
            default:
                // The scale is already 1, so only the fades are visible, but a tween still exists
                // and the auto-end chain keeps working.
                con.transform.localScale = new Vector3(1,1,1);
                tween = con.transform.DOScale(1, speed).SetEase(easePopIn);
                break;
        }

        //================= 缩放实现 ================
        if (isAutoEndAnimate && tween != null)
        {
            // The exit is scheduled by method name through Invoke, so renaming OnPlayAnimationOut
            // breaks the chain.
            tween.onComplete += delegate
            {
                Invoke("OnPlayAnimationOut", delayEndTime);
            };
        }

    }

    void OnPlayAnimationOut()
    {
        var con = content;
        var speed = speedPopOut;
        //================= 渐变实现 ================
        DOTween.To(() => { return canvasGroup.alpha; }, x => canvasGroup.alpha = x, 0, speed);
        //================= 缩放实现 ================
        Tween tween = null;
        // Exit offsets are measured from the current position and scale, not from the rest state
        // captured by the entrance.
        float easeValue = easeValuePopOut;
        RectTransform contentRect = con.GetComponent<RectTransform>();
        float downHeight = Screen.height * easeValue;
        float downWidth = Screen.width * easeValue;
        switch (animatePopOut)
        {
            case ANIMATE_STATE.SCALE:
                tween = con.transform.DOScale(1 - easeValue, speed);
                break;
            case ANIMATE_STATE.SPREAD:
                tween = con.transform.DOScale(easeValue * 5 + 1, speed).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.ROTATE_X:
                tween = con.transform.DOLocalRotate(new Vector3(360 * (easeValue - 0.5f), 0, 0), speed, RotateMode.FastBeyond360).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.ROTATE_Y:
                tween = con.transform.DOLocalRotate(new Vector3(0, 360 * (easeValue - 0.5f), 0), speed, RotateMode.FastBeyond360).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.ROTATE_Z:
                tween = con.transform.DOLocalRotate(new Vector3(0, 0, 360 * (easeValue - 0.5f)), speed, RotateMode.FastBeyond360).SetEase(easePopOut);
                break;

            case ANIMATE_STATE.MOVE_UP:
                // The exit keeps the entrance direction, so a MOVE_UP panel rises in and then
                // rises out by another `downHeight`.
                tween = contentRect.DOLocalMoveY(contentRect.localPosition.y + downHeight, speed).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_DOWN:
                tween = contentRect.DOLocalMoveY(contentRect.localPosition.y - downHeight, speed).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_LEFT:
                tween = contentRect.DOLocalMoveX(contentRect.localPosition.x - downWidth, speed).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_RIGHT:
                tween = contentRect.DOLocalMoveX(contentRect.localPosition.x + downWidth, speed).SetEase(easePopOut);
                break;
            default:
                // Here the fraction itself is the target scale, e.g. 0.3, unlike SCALE, which goes
                // to 1 - 0.3 = 0.7.
                tween = con.transform.DOScale(easeValuePopOut, speed);
                break;
        }
        // The destroy and the callback run only when the exit tween completes, and only if destroy
        // is enabled.
        if (isFadeOutDestroy)
        {
            tween.onComplete += delegate {
                // The 0.1 second delay lets the callback below run before the object goes away.
                Destroy(gameObject, 0.1f);
                if(callbackAction != null)
                {
                    callbackAction();
                    // The callback is cleared after its call, so it runs at most once per
                    // `PopEnd(Action)`.
                    callbackAction = null;
                }
            };
            
        }
        //================= 缩放实现 ================
    }

    #region 公共方法

    /// <summary>
    /// This plays the entrance again from its offset start state, together with the auto-end
    /// scheduling when that is enabled.
    /// </summary>
    public void PopStart()
    {
        OnPlayAnimationIn();
    }

    public void PopEnd()
    {
        OnPlayAnimationOut();
    }

    //设置一个回调的结束方法
    public void PopEnd(Action action)
    {
        // The callback must be stored before the exit starts, because the completion handler reads
        // it later.
        this.callbackAction = action;
        OnPlayAnimationOut();
    }


    #endregion

    #region Extra
    /// <summary>
    /// The callback is set by `PopEnd(Action)` and consumed in the exit completion handler.
    /// </summary>
    private Action callbackAction;
    #endregion
}

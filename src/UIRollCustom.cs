/*
 * Moves an internal float smoothly toward `targetValue` with a frame-rate-scaled Lerp in Update,
 * and writes it to a Slider on the same object when `compType` is Slider. Setting `targetValue` or
 * calling ScrollTo starts scrolling, either at once or after `runWaitTimer` seconds through
 * Invoke. When the value comes within 0.001 of the target, it snaps to it and `scrollEndEvent`
 * fires. Stop jumps straight to the target and cancels any pending start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class UIRollCustom : MonoBehaviour
{
    public enum ComponentType
    {
        Text,
        Slider,
    }
    public ComponentType compType;
    /// <summary>
    /// This is the value currently shown; it starts at 0 and is changed only by Update and Stop.
    /// </summary>
    private float value;

    [SerializeField]
    private float _targetValue;
    /// <summary>
    /// 需要滚动和设置的组件
    /// </summary>
    [SerializeField]
    public float targetValue
    {
        get { return _targetValue; }
        set
        {
            _targetValue = value;
            Scroll();
        }
    }



    [Range(0, 0.5f)]
    [Tooltip("Lerp取值，越小越慢")]
    public float lerpValue = 0.1f;
    [Range(0, 1)]
    [Tooltip("滚动之前会等待几秒钟")]
    public float runWaitTimer;
    public bool playAtStart = true;

    private bool isScrolling;
    private bool isDelayWait;

    #region 事件部分
    [Tooltip("滚动开始时的事件")]
    public UnityEvent scrollStartEvent;
    [Tooltip("滚动停止时的事件")]
    public UnityEvent scrollEndEvent;
    #endregion

    private void Awake()
    {
        if (playAtStart)
        {
            UpdateComp();
            Scroll();
        }
    }

    #region 方法

    /// <summary>
    /// 滚动方法
    /// </summary>
    public void Scroll()
    {
        // During a scroll, new calls return early, but Update reads `_targetValue` every frame, so
        // a new target is still followed.
        if (isScrolling)
        {
            return;
        }
        if(runWaitTimer > 0)
        {
            // `isDelayWait` allows only one pending start, so repeated calls during the wait do
            // not stack Invokes.
            if (!isDelayWait) { isDelayWait = true; Invoke("ActiveScroll", runWaitTimer); }
        }
        else
        {
            ActiveScroll();
        }
    }
    public void ScrollTo(float target)
    {
        targetValue = target;
    }

    public void Stop()
    {
        // Stop snaps to the target without raising `scrollEndEvent`.
        value = targetValue;
        CancelInvoke("ActiveScroll");
        isDelayWait = false;
        isScrolling = false;
        UpdateComp();
    }

    /// <summary>
    /// 激活滚动
    /// </summary>
    private void ActiveScroll()
    {
        //开启滚动动画
        isDelayWait = false;
        isScrolling = true;
    }

    /// <summary>
    /// 更新组件
    /// </summary>
    void UpdateComp()
    {
        if (compType == ComponentType.Slider && GetComponent<Slider>())
        {
            GetComponent<Slider>().value = value;
        }
    }

    #endregion

    private void Update()
    {
        if (!isScrolling)
        {
            return;
        }

        // `t` is 1 at 60 fps; at 30 fps it is about 2, so a `lerpValue` of 0.1 becomes a step of
        // 0.2.
        float t = Time.deltaTime * 60;

        value = Mathf.Lerp(value, _targetValue, lerpValue * t);
        UpdateComp();//更新到组件上

        // A Lerp only approaches its target, so the value is snapped once within 0.001 to end the
        // scroll.
        if (Mathf.Abs(value - _targetValue) <= 0.001f)//逼近目标值后直接设置目标值
        {
            //直接设置，逼近目标值
            value = _targetValue;

            scrollEndEvent.Invoke();
            isScrolling = false;
            return;
        }
    }
}

/*
 * Counts elapsed time and raises OnTimeEvents each time the count reaches endTime, then starts
 * counting again. It stops after targetLoop firings, or runs forever when targetLoop is 0. After
 * each firing, the next interval may shift randomly by up to targetTimeRandom either way.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Behavior/Timer")]
public class BhvTimer : MonoBehaviour
{
    [Tooltip("计时器的ID")]
    public string tid;
    
    public bool activeAtStart = true;
    public float targetTime = 2.0f;
    private float curTime;
    private float endTime;
    [Tooltip("计时器目标循环次数，0 = 无限循环")]
    public int targetLoop;
    private int loopTime;
    [Tooltip("目标时间随机偏移值")]
    public float targetTimeRandom;

    public UnityEngine.Events.UnityEvent OnTimeEvents;

    bool _isRunning;
    public bool isRunning
    {
        get
        {
            return _isRunning;
        }
        private set
        {
            _isRunning = value;
        }
    }

    void Awake()
    {
        if(activeAtStart)
        {
            // Awake starts the timer, so an enabled timer runs without any call.
            StartTimer();
        }
    }

    /// <summary>
    /// 开始执行定时器
    /// </summary>
    public void StartTimer()
    {
        loopTime = 0;
        curTime = 0;
        isRunning = true;
        // The first interval is always exactly targetTime; the random shift applies only from the
        // second one on.
        endTime = targetTime;
    }

    public void StartTimer(float interval, int repeat = 1, float timeRnd = 0)
    {
        targetTime = interval;
        targetTimeRandom = timeRnd;
        // The default repeat of 1 makes a one-shot timer.
        targetLoop = repeat;
        StartTimer();
    }

    /// <summary>
    /// 终止定时器
    /// </summary>
    public void StopTimer()
    {
        isRunning = false;
    }


    /// <summary>
    /// 获取计时器当前进度 0~1
    /// </summary>
    /// <returns></returns>
    public float GetProgress()
    {
        // Measured against targetTime, so with a random shift it may pass 1 or fire before
        // reaching it.
        return curTime/targetTime;
    }

    /// <summary>
    /// 定时结束事件
    /// </summary>
    void OnFinishTimer()
    {
        // Time past endTime is dropped, not carried into the next interval.
        curTime = 0;
        loopTime++;

        //触发事件
        OnTimeEvents.Invoke();
        
        // targetLoop 3 fires three times and then stops; 0 fails the first test and loops forever.
        if (targetLoop >= 1 && loopTime >= targetLoop)
        {
            StopTimer();
        }
        else
        {
            //结束，或设置循环
            if (targetTimeRandom != 0)
            {
                //下一次闹铃的时间随机偏移，
                endTime = targetTime + Random.Range(-1f, 1f) * targetTimeRandom;
            }
            else
            {
                endTime = targetTime;
            }
        }
    
    }

    // Update is called once per frame
    void Update ()
    {
        if (!isRunning) return;
        if (!enabled) return;
        
        curTime += Time.deltaTime;

        if (curTime >= endTime)
        {
            //触发->结束定时器
            OnFinishTimer();
        }
    }
}

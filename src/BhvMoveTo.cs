/*
 * Moves the object toward a fixed point or a followed object each frame, at a speed that changes
 * by acceleration and is held between 0 and speedMax. When every axis is within 0.001 of the
 * target, it raises OnFinishEvents and stops, unless followForever is set. Stop, MoveTo and
 * MoveToObject control the run flag.
 */
using UnityEngine;

[AddComponentMenu("Behavior/MoveTo")]
public class BhvMoveTo : MonoBehaviour
{
    public GameObject targetObject;
    public float speed = 1.0f;
    public float speedMax = 1.0f;
    
    //variable to track current position of dummy object
    private Vector3 targetPos;

    bool _isRunning;
    public bool activeAtStart;
    public bool isRotateToTarget = true;
    public float acceleration;

    /// <summary>
    /// 接近目标判断
    /// </summary>
    float closeLimitRange = 0.001f;

    [Tooltip("除非手动停止,是否一直跟随移动，无论是否达到目标")]
    public bool followForever;

    public UnityEngine.Events.UnityEvent OnFinishEvents;

    void Start()
    {
        if (activeAtStart)
        {
            _isRunning = true;
        }
    }

    public void setSpeed(float speed = 200.0f, float speedMax = 500.0f, float accel = 500.0f)
    {
        this.speed = speed;
        this.speedMax = speedMax;
        acceleration = accel;
    }

    #region MOVE_API

    public void MoveToObject(GameObject gameObject)
    {
        targetObject = gameObject;
        _isRunning = true;
    }

    public void MoveTo(Vector3 position)
    {
        // Clearing targetObject keeps UpdateTarget from overwriting the fixed point.
        targetObject = null;
        targetPos = position;
        _isRunning = true;
    }

    public void Stop()
    {
        _isRunning = false;
    }
    #endregion

    void UpdateTarget()
    {
        if (!targetObject) return;
        targetPos = targetObject.transform.position;
    }
    
    void Update()
    {
        if (!enabled || !_isRunning) return;

        float dt = Time.deltaTime;

        UpdateTarget();

        float limitRange     = closeLimitRange;
        Vector3 selfPosition = transform.position;
        Vector3 pursuerPos   = targetPos;

        speed += acceleration * dt;
        if (speed >= speedMax)
        {
            speed = speedMax;
        }
        if ( speed < 0 )
        {
            speed = 0;
        }

        // The test uses the position from the start of this frame, so arrival is reported the
        // frame after the object gets there. With followForever set, it fires every frame while
        // the object stays close.
        if (
                Mathf.Abs(selfPosition.x - pursuerPos.x) < limitRange &&
                Mathf.Abs(selfPosition.y - pursuerPos.y) < limitRange &&
                Mathf.Abs(selfPosition.z - pursuerPos.z) < limitRange
            )
        {
            if (!followForever)
                _isRunning = false;
            OnComplete();
        }
        
        // The step below still runs on the arrival frame unless speed or dt is zero.
        if ( speed == 0 || dt == 0 ) return;

        float maxDistanceDelta = speed * dt;
        float dis = (selfPosition - pursuerPos).magnitude;
        Vector3 dest;
        dest = new Vector3();
        if (maxDistanceDelta < dis )
        { 
            // Lerping by this fraction moves exactly maxDistanceDelta along the line. For example,
            // speed 2, dt 0.5 and distance 4 give delta 0.25, a 1-unit step.
            float delta = maxDistanceDelta / dis;
            dest = Vector3.Lerp(selfPosition, pursuerPos, delta);
        }
        else
        {
            // Snaps onto the target when one step would pass it, so it never overshoots.
            dest = pursuerPos;
        }
        transform.position = dest;
    
        if (isRotateToTarget)
            transform.LookAt(pursuerPos);
    }

    void OnComplete()
    {
        OnFinishEvents.Invoke();
    }

}

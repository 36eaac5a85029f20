/*
 * Makes the camera trail a target at an offset turned by the target's yaw, easing position and
 * rotation toward it each frame. Follow and UnFollow set or clear the target. Two timed helpers
 * briefly switch to look-at mode or speed up the easing, and each is reset by a delayed Invoke.
 */
using UnityEngine;

public class BhvCameraFollow : MonoBehaviour
{
    public bool followAtStart = true;
    public Vector3 pinOffset;
    public Vector3 defaultRotation;
    public float followLerpSpeed = 2;
    private float followLerpSpeedPlus = 1;
    public Transform followTarget;
    public bool isLookAt;

    private bool isFollow;

    void Start()
    {
        if (followAtStart && followTarget)
            Follow(followTarget, pinOffset);
    }

    public void Follow(Transform target, Vector3 offset)
    {
        followTarget = target;
        pinOffset = offset;
        isFollow = true;
    }

    public void UnFollow()
    {
        followTarget = null;
        pinOffset = new Vector3(0, 0, 0);
        isFollow = false;
    }

    /// <summary>
    /// 设置为角色的Y轴当前朝向, 并保持相机到角色的距离
    /// </summary>
    public void ForceSetPostion()
    {
        // Same placement as Update but applied at once, with no rotation change. For example,
        // offset (0, 2, -5) at target yaw 90 becomes (-5, 2, 0) added to the target's position.
        // followTarget must be set.
        Vector3 forceTargetPosition = Quaternion.AngleAxis(followTarget.eulerAngles.y, Vector3.up) * pinOffset + followTarget.position;
        transform.position = forceTargetPosition;
    }

    /// <summary>
    /// 在时间t内保持LookAt目标姿态
    /// </summary>
    /// <param name="time"></param>
    public void SetLookAtDelay(float time)
    {
        isLookAt = true;
        // Invoke finds the reset by method name, so renaming SetLookAtDefault breaks it. A reset
        // scheduled by an earlier call can end a later call's look-at early.
        Invoke("SetLookAtDefault", time);
    }

    /// <summary>
    /// 加速进行追逐
    /// </summary>
    /// <param name="time"></param>
    public void SetRotateSpeedUp(float time)
    {
        // Multiplies the easing factor in Update by 5 until SetRotateLerpDefault runs.
        followLerpSpeedPlus = 5.0f;
        Invoke("SetRotateLerpDefault", time);
    }

    private void SetLookAtDefault()
    {
        isLookAt = false;
    }

    private void SetRotateLerpDefault()
    {
        followLerpSpeedPlus = 1.0f;
    }

    void Update()
    {
        if (!followTarget) return;
        if (!isFollow) return;
        Vector3 targetPosition = Quaternion.AngleAxis(followTarget.eulerAngles.y, Vector3.up) * pinOffset + followTarget.position;
        Vector3 targetEuler = Quaternion.LookRotation(followTarget.forward, Vector3.up).eulerAngles;
        float t = followLerpSpeed * followLerpSpeedPlus;
        if (isLookAt)
        {
            transform.LookAt(followTarget, Vector3.up);
        }
        else
        {
            // Pitch and roll stay at defaultRotation, and only yaw follows the target's facing;
            // LerpAngle takes the short way across 0/360.
            Vector3 euler = new Vector3(defaultRotation.x, targetEuler.y, defaultRotation.z);
            transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, euler.x, Time.deltaTime * t),
                        Mathf.LerpAngle(transform.eulerAngles.y, euler.y, Time.deltaTime * t),
                        Mathf.LerpAngle(transform.eulerAngles.z, euler.z, Time.deltaTime * t));
        }
        // Each frame covers deltaTime * t of the remaining gap, e.g. 0.016 * 2 = 3.2%, so the
        // camera closes in but lags behind.
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * t);
    }
}

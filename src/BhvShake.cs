/*
 * Jitters the local position by random offsets within _intensity for a set time, then puts the
 * object back unless moving mode is on. Shake sets the time and the scaled intensity. Update
 * applies the offsets and the optional decay, and ends the shake.
 */
using UnityEngine;

[AddComponentMenu("Behavior/Shake")]
public class BhvShake : MonoBehaviour
{
    [Tooltip("阻尼，震动时半径逐渐缩小的速率")]
    public float damping = 0.01f;
    [Tooltip("向各个方向的震动频率")]
    public Vector3 intensity = new Vector3(0.05f, 0.05f, 0.05f);
    private Vector3 _intensity = new Vector3(0.05f, 0.05f, 0.05f);
    public float shakeTime = 0.5f;
    private float _timer = 0.5f;
    [Tooltip("移动模式，移动模式不会还原对象坐标回到shake 发生前的状态")]
    public bool moveingMode;
    [Tooltip("衰退模式，会随着震动时间强度逐渐衰退")]
    public bool decayMode;

    private Vector3 _originPos;
    private bool isShaking;

    void Awake()
    {
        _originPos = transform.localPosition;
        _intensity.x = intensity.x;
        _intensity.y = intensity.y;
        _intensity.z = intensity.z;
    }

    /// <summary>
    /// 抖动
    /// </summary>
    /// <param name="time"></param>
    /// <param name="intensityScale"></param>
    public void Shake(float time = 0.5f, float intensityScale = 1.0f)
    {
        // The origin comes from the first call, so re-triggering mid-shake doesn't take a shaken
        // position as home.
        if (!isShaking)
        {
            _originPos = transform.localPosition;
        }
        if (time > 0)
        {
            _timer = time;
        }

        _intensity.x = intensity.x * intensityScale;
        _intensity.y = intensity.y * intensityScale;
        _intensity.z = intensity.z * intensityScale;
        // Zero or negative time falls back to shakeTime.
        if (time <= 0) _timer = shakeTime;
        isShaking = true;
    }

	void Start ()
    {
	}
	
	void Update ()
    {
        if (!isShaking)
            return;

        float delta = Time.deltaTime;

        _timer -= delta;
        if (_timer <= 0)
        {
            isShaking = false;
            if (!moveingMode)
            {
                transform.localPosition = _originPos;
            }
            return;
        }

        float x = Random.Range(-1f, 1f) * _intensity.x;
        float y = Random.Range(-1f, 1f) * _intensity.y;
        float z = Random.Range(-1f, 1f) * _intensity.z;

        if (decayMode)
        {
            if (_intensity.x > 0.01)
            {
                // Scaling by delta * 60 keeps the drop per frame the same at any frame rate;
                // damping 0.01 removes 1% per frame at 60 fps.
                _intensity.x -= _intensity.x * damping * delta * 60;
            }
            else
            {
                _intensity.x = 0;
            }
            if (_intensity.y > 0.01)
            {
                _intensity.y -= _intensity.y * damping * delta * 60;
            }
            else
            {
                _intensity.y = 0;
            }
            if (_intensity.z > 0.01)
            {
                _intensity.z -= _intensity.z * damping * delta * 60;
            }
            else
            {
                _intensity.z = 0;
            }
            
            // Decay can end the shake before the timer does, and this path restores the origin
            // even in moving mode.
            if (_intensity.y < 0.01 && _intensity.x < 0.01 && _intensity.z < 0.01)
            {
                isShaking = false;
                transform.localPosition = _originPos;
                return;
            }
        }

        if (moveingMode)
        {
            // Offsets add up from frame to frame, so the object wanders instead of shaking about
            // one point.
            transform.localPosition += new Vector3(x, y, z);
        }
        else
        {
            transform.localPosition = _originPos + new Vector3(x, y, z);
        }
	}
}

/*
 * Drives one transform property, or only the public value field, with a periodic wave of period
 * seconds and amplitude mag. Awake sets the starting phase and amplitude, each with an optional
 * random part. Init records the property's current value as the base, and each Update advances the
 * phase and writes base plus wave times amplitude. In the position and single-axis rotation modes,
 * changes that other code makes between frames are folded into the base, so the oscillation
 * follows the moved object.
 */
using UnityEngine;

[AddComponentMenu("Behavior/Sine")]
/// <summary>
/// 基于循环函数的效果
/// </summary>
public class BhvSine : MonoBehaviour
{
    public Movement movement;
    public Wave wave;

    [Header("====== 生命周期 ======")]
    public float period = 4.0f;
    public float periodRandom;

    public float periodOffset = 0;
    public float periodOffsetRandom;

    [Header("====== 偏差值 ======")]
    
    [SerializeField]
    float _magnitude = 1.0f;

    public float magnitude
    {
        get
        {
            return _magnitude;
        }
        set
        {
            _magnitude = value;
            mag = _magnitude;
            mag += Random.Range(0f, 1f) * magnitudeRandom;
            print(mag);
        }
    }

    [SerializeField]
    float mag;
    public float magnitudeRandom;

    [Header("====== 运行时 ======")]
    public float value;

    /// <summary>
    /// Phase angle in radians, which Update keeps within 0..2π.
    /// </summary>
    private float i;
    private float initialValue;
    private float initialValue2;
    /// <summary>
    /// The property as last written here; a different reading next frame means something else moved
    /// it.
    /// </summary>
    private float lastKnownValue;
    private float lastKnownValue2;
    /// <summary>
    /// Whether the last eulerX write folded pitch past 90, so the Y and Z read back already carry a
    /// half turn.
    /// </summary>
    private bool isPitchFolded;

    void Awake()
    {
        if (period == 0)
        {
            i = 0;
        }
        else
        {
            // The offset is a fraction of the period turned into radians: period 4 and offset 1
            // start a quarter cycle in, at π/2.
            i = periodOffset / period * Mathf.PI * 2;
            i += Random.Range(0f, 1f) * periodOffsetRandom / period * Mathf.PI * 2;
        }
        mag = magnitude;
        // Random.Range adds between 0 and magnitudeRandom on top of the set magnitude.
        mag += Random.Range(0f, 1f) * magnitudeRandom;

        initialValue = 0;
        initialValue2 = 0;
        Init();
    }

    public void Init()
    {
        switch (movement)
        {
            case Movement.horizontal:
                initialValue = transform.localPosition.x;
                break;
            case Movement.vertical:
                initialValue = transform.localPosition.y;
                break;
            case Movement.depth:
                initialValue = transform.localPosition.z;
                break;
            case Movement.scale:
                // Uniform scale reads only the x scale as the base for all three axes.
                initialValue = transform.localScale.x;
                break;
            case Movement.scaleX:
                initialValue = transform.localScale.x;
                break;
            case Movement.scaleY:
                initialValue = transform.localScale.y;
                break;
            case Movement.scaleZ:
                initialValue = transform.localScale.z;
                break;
            case Movement.eulerX:
                initialValue = transform.localRotation.eulerAngles.x;
                break;
            case Movement.eulerY:
                initialValue = transform.localRotation.eulerAngles.y;
                break;
            case Movement.eulerZ:
                initialValue = transform.localRotation.eulerAngles.z;
                break;
            case Movement.value:
                // This mode leaves the transform untouched, and the wave is exposed only through
                // value and GetValue.
                initialValue = 0;
                break;
            default: print("Invalid sin movement type"); break;
        }
        lastKnownValue = initialValue;
        lastKnownValue2 = initialValue2;
    }

    public void SetMovement(Movement m)
    {
        movement = m;
        // The base is re-read because the new mode drives a different property.
        Init();
    }

    public float GetValue()
    {
        return value;
    }

    /// <summary>
    /// 设置波动相位 PI-PI
    /// </summary>
    public void setPase(float x)
    {
        float PI2 = Mathf.PI * 2;
        // x is a fraction of a full cycle, so 0.25 gives π/2; the wave is applied at once, without
        // waiting for Update.
        i = (x * Mathf.PI * 2) % PI2;

        UpdateFromPhase();
    }

    float WaveFunc( float input )
    {
        float PI  = Mathf.PI;
        float PI2 = Mathf.PI * 2;
        float PI0 = Mathf.PI/2;

        // Wraps the phase to one cycle; each shape below returns a value in -1..1.
        input %= PI2;

        switch (wave)
        {
            case Wave.sine:
                return Mathf.Sin(input);
            case Wave.triangle:
                // Rises from 0 to 1 over the first quarter, falls to -1 by 3π/2 and climbs back to
                // 0 at 2π; input π gives 1 - 2(π/2)/π = 0.
                if (input <= PI0) return input / PI0;
                else if (input <= PI * 3 / 2) return 1 - ((2 * (input - PI0)) / PI);
                else return ((input - PI * 3 / 2) / PI0) - 1;
            case Wave.sawtooth:
                // Climbs linearly from -1 at phase 0 to 1 at 2π, then jumps back down.
                return (2 * input / PI2) - 1;
            case Wave.reverseSawtooth:
                return (-2 * input / PI2) + 1;
            case Wave.square:
                // -1 for the first half of the cycle and 1 for the second.
                if (input < PI) return -1;
                else return 1;
            default:
                return 0;
        }
    }
   
    void Update ()
    {
        float dt = Time.deltaTime;
        float PI2 = Mathf.PI * 2;
        if (!enabled || dt == 0)
            return;

        // Period 0 holds the phase at 0 instead of dividing by zero.
        if (period == 0)
        {
            i = 0;
        }
        else 
        {
            // Advances by the elapsed fraction of the period; period 4 and dt 0.5 add π/4.
            i += (dt / period)*PI2;
            i %= PI2;
        }
        
        UpdateFromPhase();
    }

    void UpdateFromPhase()
    {
        float waveFunc = WaveFunc(i); //get the y value from our phase angle
        float addMagnitude = waveFunc * mag; //*** EVAL Magnitude
        // Holds only the offset from the base, not the final property value.
        value = addMagnitude;
        switch (movement)
        {
            case Movement.horizontal:
                // Example: base 2, last written 2.5, and another script moves x to 3.5. The base
                // becomes 3 and the wave resumes around it.
                if (transform.localPosition.x != lastKnownValue)
                {
                    initialValue += transform.localPosition.x - lastKnownValue;
                }
                transform.localPosition = new Vector3(initialValue + addMagnitude, transform.localPosition.y, transform.localPosition.z);
                lastKnownValue = transform.localPosition.x;
                break;
            case Movement.vertical:
                if (transform.localPosition.y != lastKnownValue)
                {
                    initialValue += transform.localPosition.y - lastKnownValue;
                }
                transform.localPosition = new Vector3(transform.localPosition.x, initialValue + addMagnitude, transform.localPosition.z);
                lastKnownValue = transform.localPosition.y;
                break;
            case Movement.depth:
                if (transform.localPosition.z != lastKnownValue)
                {
                    initialValue += transform.localPosition.z - lastKnownValue;
                }
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, initialValue + addMagnitude);
                lastKnownValue = transform.localPosition.z;
                break;
            // Scale modes have no drift check, so scale changes made elsewhere are overwritten
            // every frame.
            case Movement.scale:
                float newScale = initialValue + addMagnitude;
                transform.localScale = new Vector3(newScale, newScale, newScale);
                break;
            case Movement.scaleX:
                transform.localScale = new Vector3(initialValue + addMagnitude, transform.localScale.y, transform.localScale.z);
                break;
            case Movement.scaleY:
                transform.localScale = new Vector3(transform.localScale.x, initialValue + addMagnitude, transform.localScale.z);
                break;
            case Movement.scaleZ:
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, initialValue + addMagnitude);
                break;
            case Movement.eulerX:
                if (transform.localEulerAngles.x != lastKnownValue)
                {
                    initialValue += transform.localEulerAngles.x - lastKnownValue;
                }
                float newEulerX = initialValue + addMagnitude;
                // Folds X into -90..90 as the engine reads it back: past 90 the same orientation is
                // 180 - X with Y and Z turned half a turn. For example, 100 is (80, Y + 180, Z + 180).
                newEulerX = Mathf.DeltaAngle(0, newEulerX);
                bool folded = Mathf.Abs(newEulerX) > 90;
                if (newEulerX > 90) newEulerX = 180 - newEulerX;
                else if (newEulerX < -90) newEulerX = -180 - newEulerX;
                // The half turn is added only on frames where the fold state changes, since the Y
                // and Z read back already hold it while the state stays the same.
                float turn = folded != isPitchFolded ? 180 : 0;
                isPitchFolded = folded;
                Vector3 newRot = new Vector3(newEulerX, transform.localEulerAngles.y + turn, transform.localEulerAngles.z + turn);
                transform.localEulerAngles = newRot;
                // Stores the angle as read back, not the unfolded sum, so next frame's comparison
                // matches what the engine reports.
                lastKnownValue = transform.localEulerAngles.x;
                break;
            case Movement.eulerY:
                if (transform.localEulerAngles.y != lastKnownValue)
                {
                    initialValue += transform.localEulerAngles.y - lastKnownValue;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, initialValue + addMagnitude, transform.localEulerAngles.z);
                lastKnownValue = transform.localEulerAngles.y;
                break;
            case Movement.eulerZ:
                if (transform.localEulerAngles.z != lastKnownValue)
                {
                    initialValue += transform.localEulerAngles.z - lastKnownValue;
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, initialValue + addMagnitude);
                lastKnownValue = transform.localEulerAngles.z;
                break;
            default:
               break;
        }
    }

    /// <summary>
    /// Shapes that WaveFunc can produce, each mapping a phase to -1..1.
    /// </summary>
    public enum Wave
    {
        sine,
        triangle,
        sawtooth,
        reverseSawtooth,
        square
    }

    public enum Movement
    {
        horizontal,
        vertical,
        depth,
        scale,
        scaleX,
        scaleY,
        scaleZ,
        eulerX,
        eulerY,
        eulerZ,
        value
    }
}

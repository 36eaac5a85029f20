/*
 * Estimates frames per second: Update counts frames and, once more than f_UpdateInterval real
 * seconds pass, stores the count divided by the elapsed time in the shared static f_Fps.
 */
using UnityEngine;

public class FPSWatcher : MonoBehaviour
{
    public float f_UpdateInterval = 0.5f;
    public static float f_Fps;

    private float f_LastInterval;
    private int i_Frames;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Update()
    {
        i_Frames++;

        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);

            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }
    }
}

/*
 * A trigger that sends OnSpeedUp with speedTime seconds of boost to any Player-tagged object
 * entering it.
 */
using UnityEngine;

public class SpeedUpFloor : MonoBehaviour
{
    [Range(0.0f, 1.0f)] public float speedTime = 1.0f;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.SendMessage("OnSpeedUp", speedTime);
        }
    }
}

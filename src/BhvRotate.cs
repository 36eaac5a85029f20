/*
 * Spins the object by angle degrees per second on each local axis.
 */
using UnityEngine;

[AddComponentMenu("Behavior/Rotate")]
public class BhvRotate : MonoBehaviour
{
    public Vector3 angle;
    void Update ()
    {
        transform.Rotate(angle * Time.deltaTime);
	}
}

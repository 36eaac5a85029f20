/*
 * Orbits the object around pivot's world position on rotateAxis at speed degrees per second; pivot
 * must be assigned.
 */
using UnityEngine;

/// <summary>
/// 绕自身世界坐标围绕轴心旋转
/// </summary>
public class BhvRotateAround : MonoBehaviour
{
    public Transform pivot;
    public Vector3 rotateAxis = new Vector3(0, 0, 0);
    public float speed;

	void Start ()
    {
	
	}
	
	void Update ()
    {
        transform.RotateAround(pivot.position, rotateAxis, speed * Time.deltaTime);
	}
}

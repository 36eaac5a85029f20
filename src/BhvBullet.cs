/*
 * Moves the object forward at a speed that grows by acceleration per second, and lowers it by a
 * steady gravity units per second rather than an accelerating fall.
 */
using UnityEngine;


[AddComponentMenu("Behavior/Bullet")]
public class BhvBullet : MonoBehaviour
{
    [Header("===== 子弹配置 =====")]
    public float speed = 1.0f;
    public float acceleration = 1.0f;
    public float gravity = 9.8f;

	void Update ()
    {
        float t = Time.deltaTime;

        speed += acceleration * t;

        Vector3 dir = transform.forward;
        transform.position += (dir * t * speed);
        transform.position -= new Vector3(0, gravity * t, 0);
	}
}

/*
 * Copies the target's world position onto this object every frame while a target is set, leaving
 * rotation and scale alone; Pin and UnPin set or clear the target.
 */
using UnityEngine;

/// <summary>
/// 将脚本所在物体吸附在目标位置
/// </summary>
public class BhvPin : MonoBehaviour
{
    public Transform target;

	void Start ()
    {
	}

    /// <summary>
    /// 吸附
    /// </summary>
    /// <param name="trans"></param>
    public void Pin(Transform trans)
    {
        target = trans;
    }

    /// <summary>
    /// 取消吸附
    /// </summary>
    public void UnPin()
    {
        target = null;
    }

    void Update()
    {
        if (!target) return;
        if (!gameObject.activeInHierarchy) return;
        transform.position = target.position;
    }

    void OnDestroy()
    {
        target = null;
    }
}

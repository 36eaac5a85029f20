using UnityEngine;

public class GameStartPoint : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void OnDrawGizmos()
    {
        UnityEngine.Gizmos.DrawIcon(transform.position - new Vector3(0, -.5f, 0), "icon_start");
        UnityEngine.Gizmos.DrawWireCube(transform.position, transform.localScale);
        UnityEngine.Gizmos.DrawLine(transform.position, transform.position + transform.forward * 8);
    }
    // Update is called once per frame
    void Update()
    {

    }
}

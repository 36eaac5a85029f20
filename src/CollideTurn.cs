/*
 * Trigger that sends OnTurnDirection, with this transform, to a Player that enters it; the gizmo
 * line shows its forward direction for 8 units.
 */
using UnityEngine;

public class CollideTurn : MonoBehaviour
{
	void Start ()
    {
        // Hides the marker mesh in play, so it is seen only in the editor.
        GetComponent<MeshRenderer>().enabled = false;    
	}

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "icon_rotate.png");
        Gizmos.DrawWireCube(transform.position, transform.localScale);

        Gizmos.DrawLine(transform.position, transform.position + transform.forward * 8.0f);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag ("Player"))
        {
            collider.gameObject.SendMessage("OnTurnDirection", transform);
        }
    }
}

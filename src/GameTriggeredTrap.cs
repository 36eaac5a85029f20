/*
 * Fires once when the player enters its trigger. ACTIVE shows triggerGroup; UNLOCK_BODY removes
 * the constraints of the Rigidbodies under triggerGroup so physics can move them.
 */
using UnityEngine;

public class GameTriggeredTrap : MonoBehaviour
{

    private bool isTrigger;

    public GameObject triggerGroup;

    [Tooltip("ACTIVE- 激活对象显示(突然将对象显示)  UNLOCK_BODY - 解锁body ")]
    public TYPE type;

    public enum TYPE
    {
        ACTIVE,
        UNLOCK_BODY,
    }

    void OnDrawGizmos()
    {
        UnityEngine.Gizmos.DrawIcon(transform.position + new Vector3(0f, 2f, 0f), "icon_start.png");
    }
    void OnTriggerEnter(Collider other)
    {
        if (isTrigger)
        {
            return;
        }
        if (other.tag == "Player")
        {
            // The flag is set before the triggerGroup check, so a trap with no group still uses up
            // its one firing.
            isTrigger = true;
            if (triggerGroup)
            {
                switch (type)
                {
                    case TYPE.ACTIVE:
                        triggerGroup.SetActive(true);
                        break;
                    case TYPE.UNLOCK_BODY:
                        // GetComponentsInChildren skips inactive objects by default, so bodies
                        // under hidden children keep their constraints.
                        var childrens = triggerGroup.GetComponentsInChildren<Rigidbody>();
                        foreach (var t in childrens)
                        {
                            t.constraints = RigidbodyConstraints.None;
                        }
                        break;
                }
            }
        }
    }
}

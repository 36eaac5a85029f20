/*
 * Marks a box volume that changes play while the player is inside it. GRAVITY sends effectRatio to
 * the player through an OnSetGravity message and sends 1 on exit. SLOW_DOWN sets the global
 * Time.timeScale to effectRatio on entry and back to 1 on exit.
 */
using UnityEngine;

public class GameEffectArea : MonoBehaviour
{

    [Range(-2f, 2)]
    public float effectRatio = .3f; //0.1  小于0  则 加速重力
    public enum EFFECT_TYPE
    {
        GRAVITY,        //重力
        SLOW_DOWN,      //慢动作
    }
    public EFFECT_TYPE type;

    void OnDrawGizmos()
    {
        // Editor marker: a positive ratio draws the down icon and zero or negative draws the up
        // icon, above a wire box sized by localScale.
        if (effectRatio > 0)
        {
            UnityEngine.Gizmos.DrawIcon(transform.position + new Vector3(0f, 2f, 0f), "icon_down.png");
        }
        else
        {
            UnityEngine.Gizmos.DrawIcon(transform.position + new Vector3(0f, 2f, 0f), "icon_up.png");
        }
        UnityEngine.Gizmos.DrawWireCube(transform.position, transform.localScale);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (type == EFFECT_TYPE.GRAVITY)
            {
                // DontRequireReceiver lets the message reach a Player object that has no
                // OnSetGravity handler without raising an error.
                other.gameObject.SendMessage("OnSetGravity", effectRatio, SendMessageOptions.DontRequireReceiver);
            }
            else if (type == EFFECT_TYPE.SLOW_DOWN)
            {
                Time.timeScale = effectRatio;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (type == EFFECT_TYPE.GRAVITY)
            {
                other.gameObject.SendMessage("OnSetGravity", 1f, SendMessageOptions.DontRequireReceiver);
            }
            else if (type == EFFECT_TYPE.SLOW_DOWN)
            {
                Time.timeScale = 1f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

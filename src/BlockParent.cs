/*
 * Turns a group of child objects into one breakable structure. Awake gives each descendant a Block
 * if it lacks one, fully freezes any Rigidbody on it and counts one point per descendant; Start
 * adds that count to GameManager.pointMax. OnChildCollisionEnter plays a break sound on its first
 * call only. Each call then unfreezes every Rigidbody in the hierarchy and sends
 * BreakAwayFromParent to it.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;
using SolrotixUtils;

public class BlockParent : MonoBehaviour
{

    public int point;
    public enum BLOCK_TYPE
    {
        NORMAL,
        GLASS,
    }


    private bool firstBlock;
    public BLOCK_TYPE blockType;

    void Awake()
    {
        var transforms = GetComponentsInChildren<Transform>();
        foreach (Transform t in transforms)
        {
            // GetComponentsInChildren includes the parent's own Transform, so it is skipped here.
            if (t == transform) continue;

            if (!t.gameObject.GetComponent<Block>())
            {
                t.gameObject.AddComponent<Block>();
            }

            Rigidbody childrenBody = t.gameObject.GetComponent<Rigidbody>();
            if (childrenBody)
            {
                childrenBody.constraints =
                RigidbodyConstraints.FreezePositionX |
                RigidbodyConstraints.FreezePositionY |
                RigidbodyConstraints.FreezePositionZ |
                RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezeRotationY |
                RigidbodyConstraints.FreezeRotationZ;
            }
            // Each descendant adds one point regardless of size, unlike Block.GetScorePoint.
            point++;
        }
        firstBlock = false;
    }

    private void Start()
    {
        GameManager.instance.pointMax += point;
    }

    void OnChildCollisionEnter()
    {
        if (!firstBlock)
        {
            firstBlock = true;
            var hitSoundIndex = Random.Range(0, 4);
            if (blockType == BLOCK_TYPE.GLASS)
            {
                AudioManager.Instance.PlayAtPoint(transform.position, "break_glass" + hitSoundIndex);
            }
            else
            {
                AudioManager.Instance.PlayAtPoint(transform.position, "break_stone" + hitSoundIndex);
            }
        }


        var childrens = GetComponentsInChildren<Rigidbody>();

        foreach (var t in childrens)
        {
            t.constraints = RigidbodyConstraints.None;
            t.gameObject.SendMessage("BreakAwayFromParent"); /* Cut any fixed joints this transform */
        }

    }

    //break down time
    void SlowDownTime()
    {

        Time.timeScale = 0.1f;
        // Invoke runs on scaled time, so at a scale of 0.1 the 0.03 second delay lasts about 0.3
        // real seconds before ResumeDownTime restores normal speed.
        Invoke("ResumeDownTime", 0.03f);
    }

    void ResumeDownTime()
    {
        Time.timeScale = 1f;
    }

}

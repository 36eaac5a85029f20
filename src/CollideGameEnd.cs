/*
 * When the Player enters the trigger, sends it OnFinishGame with a point 4 units ahead along the
 * parent's yaw. It then enables finishCamera and starts the ending tweens on the pivot, the camera
 * and the text.
 */
using UnityEngine;
using DG.Tweening;

public class CollideGameEnd : MonoBehaviour
{
    public Camera finishCamera;
    public GameObject pivot;
    public TextMesh textMesh;

	void Start ()
    {
	}

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "icon_finish.png");
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.SendMessage("OnFinishGame",
                transform.position + (Quaternion.AngleAxis(transform.parent.localEulerAngles.y, Vector3.up) * new Vector3(0, 0, 4.0f)));
            finishCamera.gameObject.SetActive(true);
            pivot.transform.DOLocalRotate(new Vector3(0, -45f, 0), 1.5f).SetEase(Ease.InOutSine);
            finishCamera.transform.DOLocalMoveZ(1.15f, 1.5f).SetEase(Ease.InOutSine);
            // 900 degrees is two and a half turns, and FastBeyond360 keeps the full turns instead
            // of taking the shortest path.
            textMesh.transform.DOLocalRotate(new Vector3(0,900f, 0), 1f, RotateMode.FastBeyond360).SetEase(Ease.OutBack);
        }
    }
}

/*
 * Shows a newly unlocked skin on the model viewer and plays celebration sounds on start. Any
 * button closes it by shrinking the viewer and ending the pop animation.
 */
using DG.Tweening;
using Honeti;
using UnityEngine;


public class MUnlockSkin : MonoBehaviour
{
    public GameObject modelViewer;
    
    public void Init(int index)
    {
        StaticModelManager.Instance.SetViewSkin(index);
    }

    private void Start()
    {
        AudioManager.Instance.Play("new_skin");
        AudioManager.Instance.Play("fireworks");
    }

    public void OnButtonDown(string type)
    {
        modelViewer.transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.InOutBack);
        AudioManager.Instance.Play("btn_click");
        this.GetComponent<UIPopAnimate>().PopEnd();
    }
    
    void Update () {
    }
}

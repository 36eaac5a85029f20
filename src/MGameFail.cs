using DG.Tweening;
using UnityEngine;
using SolrotixUtils;

public class MGameFail : MonoBehaviour {
    public UITextType textType;

    public void Init (string reason) {
        textType.SetText (reason);
        textType.TypeText (reason);
    }

    private void Start () {
        SingletonMonoBehaviour<AudioManager>.Instance.Play ("game_fail");
    }

    public void OnButtonDown (string type) {
        GetComponent<UIPopAnimate> ().PopEnd (() => { GameManager.instance.ResetGame (); });
        SingletonMonoBehaviour<AudioManager>.Instance.Play ("btn_click");
    }

    private void Update () {

    }
}

/*
 * Shows the game-over popup: Init puts the failure reason into the typed text, Start plays the
 * fail sound, and any button passes a game reset to PopEnd as its callback.
 */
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
        AudioManager.Instance.Play ("game_fail");
    }

    public void OnButtonDown (string type) {
        GetComponent<UIPopAnimate> ().PopEnd (() => { GameManager.instance.ResetGame (); });
        AudioManager.Instance.Play ("btn_click");
    }

    private void Update () {

    }
}

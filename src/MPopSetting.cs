/*
 * Holds the settings popup. Start syncs the toggles to the current sound and vibration state. Each
 * toggle handler writes its toggle's state back to its manager, and close saves PlayerPrefs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SolrotixUtils;
using AlneNo.Vibrations;

public class MPopSetting : MonoBehaviour {
    public Toggle vibrateToggle;
    public Toggle soundToggle;

    private void Start () {
        vibrateToggle.isOn = VibrationController.Instance.canVibrate;
        soundToggle.isOn = AudioManager.Instance.canPlaySound;
    }

    public void OnSetAudio (bool open) {
        // Reads the toggle itself rather than the parameter.
        AudioManager.Instance.SetSoundOpen (soundToggle.isOn);

        // The click plays only when sound is on, so turning sound off stays silent.
        if (soundToggle.isOn) {
            AudioManager.Instance.Play ("btn_click"); // 设置
        }
    }

    public void OnSetVibrate (bool open) {
        VibrationController.Instance.SetVibrate (vibrateToggle.isOn);

        if (vibrateToggle.isOn) {
            // A single impact confirms vibration was switched on.
            VibrationController.Instance.Impact ();
        }
    }

    public void OnPrivacySetting () {
        Application.OpenURL ("https://www.studio-games.example/service/privacy.html");
    }

    //===== 按钮点击事件 =====
    public void OnButtonDown (string type) {
        switch (type) {
            case "close":
                // PlayerPrefs is written to disk when the popup is closed.
                PlayerPrefs.Save ();
                AudioManager.Instance.Play ("btn_click");
                break;
            default: break;
        }
    }
}

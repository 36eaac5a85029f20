using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SolrotixUtils;
using AlneNo.Vibrations;

public class MPopSetting : MonoBehaviour {
    public Toggle vibrateToggle;
    public Toggle soundToggle;

    private void Start () {
        vibrateToggle.isOn = SingletonMonoBehaviour<VibrationController>.Instance.canVibrate;
        soundToggle.isOn = SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound;
    }

    public void OnSetAudio (bool open) {
        SingletonMonoBehaviour<AudioManager>.Instance.SetSoundOpen (soundToggle.isOn);

        if (soundToggle.isOn) {
            SingletonMonoBehaviour<AudioManager>.Instance.Play ("btn_click"); // 设置
        }
    }

    public void OnSetVibrate (bool open) {
        SingletonMonoBehaviour<VibrationController>.Instance.SetVibrate (vibrateToggle.isOn);

        if (vibrateToggle.isOn) {
            SingletonMonoBehaviour<VibrationController>.Instance.Impact ();
        }
    }

    public void OnPrivacySetting () {
        Application.OpenURL ("https://www.studio-games.example/service/privacy.html");
    }

    //===== 按钮点击事件 =====
    public void OnButtonDown (string type) {
        switch (type) {
            case "close":
                PlayerPrefs.Save ();
                SingletonMonoBehaviour<AudioManager>.Instance.Play ("btn_click");
                break;
            default: break;
        }
    }
}

/*
 * Full-screen transition overlay reached through the static Instance set in Awake. Start tints the
 * effect image from the skybox's _Tint and fades in, and FadeIn deactivates the whole object 0.8 s
 * later. FadeOut reactivates it, shows the effect, then scales and fades the logo in after 0.5 s.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SceneTransitionCtrl : MonoBehaviour
{
    public UITransitionEffect transitionEffect;
    public GameObject logo;
    public static SceneTransitionCtrl Instance;

    void Awake()
    {
        Instance = this;
        transitionEffect.gameObject.SetActive(true);
    }

    public void Start()
    {
        transitionEffect.gameObject.GetComponent<Image>().color = RenderSettings.skybox.GetColor("_Tint");
        FadeIn();
    }

    public void FadeIn()
    {
        transitionEffect.Hide(true);
        logo.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        Invoke("DelaySetActiveFalse", 0.8f);
    }

    public void DelaySetActiveFalse()
    {
        gameObject.SetActive(false);
    }

    public void FadeOut(UnityAction action)
    {
        gameObject.SetActive(true);
        transitionEffect.Show(true);

        logo.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetDelay(0.5f).From(new Vector3(0, 0, 0), true)
            .SetEase(Ease.OutBack);

        // The callback runs once the logo fade ends, about 1.3 s after the call; a null action is
        // skipped.
        logo.GetComponent<Image>().DOFade(1f, 0.8f).SetDelay(0.5f).From(0, true).onComplete += () =>
        {
            if (action != null)
            {
                action.Invoke();
            }
        };
    }

    public void FadeOut()
    {
    }
}

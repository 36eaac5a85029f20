/*
 * Collectible key. The first player touch stops the loop particles, plays the pickup effect and
 * sound, shrinks the model, passes the position to GameManager and destroys the object half a
 * second later.
 */
using DG.Tweening;
using UnityEngine;

using SolrotixUtils;


public class GameItemKey : MonoBehaviour
{
    public ParticleSystem loopEffect;
    public ParticleSystem getEffect;
    public GameObject keyObject;



    public bool isGetkey = false;


    void Awake()
    {
        // The key is hidden once the player already holds three or more.
        if (GameData.Instance.keys >= 3)
        {
            this.gameObject.SetActive(false);
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (isGetkey)
        {
            return;
        }
        if (other.tag == "Player")
        {
            isGetkey = true;
            loopEffect.Stop();
            getEffect.Play();
            keyObject.transform.DOScale(new Vector3(0, 0, 0), 0.8f).SetEase(Ease.OutSine);

            Destroy(this.transform.gameObject, 0.5f);

            AudioManager.Instance.Play("get_key", 1f);
            GameManager.instance.GetKey(transform.position);
        }
    }

    void Update()
    {

    }
}

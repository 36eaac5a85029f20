/*
 * Makes a breakable block. When the player first hits it, it is unfrozen, pushed outward, plays a
 * break sound and switches material. Its score comes from its world size and is added once to
 * GameManager.pointMax in Start. Update watches for the block to move more than one unit from
 * where it started; that first move reports the score and starts a shrink-and-destroy fade, after
 * which Update runs only the fade.
 */
using UnityEngine;
using SolrotixUtils;

public class Block : MonoBehaviour
{

    public bool hasCollide;
    public Material hitBlockMaterial;

    [Range(0, 3)]
    [Tooltip("消失时间延长，适合大方块,或者需要停留场景较长时间的砖块")]
    public float fadingTimeScale = 1;
    /// <summary>
    /// Base fade durations in seconds, multiplied by fadingTimeScale in Awake; at scale 1 a fade
    /// lasts 4 seconds and shrinking begins when 2 remain.
    /// </summary>
    private float fadingTime = 2;
    private float fadingTimeWait = 2;
    private float fadingTimeMax = 4;
    private int point = 1;
    public bool dontAutoDestroy;
    public bool isPositionChange;

    private Vector3 originPosition;
    private float timer;
    private bool isFading;
    /// <summary>
    /// Set by a component that already counted this block, such as BlockPack, so Start does not add
    /// its points to pointMax again.
    /// </summary>
    public bool hasPushScore;


    private Rigidbody body;


    //得分点数 = 跟大小相关
    //得分点数 = 根号下的( x * y * z / l )
    public int GetScorePoint()
    {
        float l = 0.5f;
        // Volume over 0.5, square-rooted and rounded: a 1×1×1 block gives sqrt(2) ≈ 1.41 → 1, a
        // 2×2×2 block gives sqrt(16) = 4.
        int p = Mathf.RoundToInt(Mathf.Sqrt(transform.lossyScale.x * transform.lossyScale.y * transform.lossyScale.z / l));
        // Tiny blocks round to 0, so every block is worth at least one point.
        if (p <= 0)
        {
            p = 1;
        }
        return p;
    }


    void Awake()
    {
        originPosition = transform.localPosition;
        point = GetScorePoint();


        body = transform.gameObject.GetComponent<Rigidbody>();

        // fadingTimeScale is applied only here, so changing it after Awake has no effect.
        fadingTime *= fadingTimeScale;
        fadingTimeWait *= fadingTimeScale;
        fadingTimeMax *= fadingTimeScale;
    }


    private void Start()
    {
        if (hasPushScore)
        {
            return;
        }
        GameManager.instance.pointMax += point;
        hasPushScore = true;
    }

    void OnCollisionEnter(Collision other)
    {
        if (hasCollide)
        {
            return;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            hasCollide = true;

            body.constraints = RigidbodyConstraints.None;
            body.AddExplosionForce(50, new Vector3(0, 0, 0), 50);

            // Integer Random.Range excludes the upper bound, so the clip suffix is 0 to 3.
            var hitSoundIndex = UnityEngine.Random.Range(0, 4);
            if (name.Contains("Glass"))
            {
                AudioManager.Instance.PlayAtPoint(transform.position, "break_glass" + hitSoundIndex);
            }
            else
            {
                AudioManager.Instance.PlayAtPoint(transform.position, "break_stone" + hitSoundIndex);
            }

            UpdateHitMetrial();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isPositionChange)
        {
            if (transform.position.y <= -10)
            {
                Destroy(transform.gameObject);
            }


            //fade begin
            if (isFading)
            {
                if (fadingTime <= 0)
                {
                    fadingTime = 0;
                    isFading = false;
                    Destroy(gameObject);
                    return;
                }

                // Shrink factor: with a wait of 2, a fadingTime of 3 gives -0.5, clamped to 0 (no
                // shrink); 1 gives 0.5; near 0 it approaches 1.
                var scale = (1 - (fadingTime / fadingTimeWait));
                if (scale < 0)
                {
                    scale = 0;
                }
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, scale);
                fadingTime -= Time.deltaTime;
            }
            return;
        }
        if (hasCollide && !dontAutoDestroy)
        {
            timer += Time.deltaTime;
            if (timer >= 3)
            {
                //3s destroy
                isPositionChange = true;
                Destroy(transform.gameObject);
            }
        }

        // Moving more than one unit counts as knocked out. Setting isPositionChange makes the
        // early return above skip this check from then on, so the score is reported only once.
        if ((transform.localPosition - originPosition).magnitude > 1)
        {
            isPositionChange = true;
            UpdateHitMetrial();

            GameManager.instance.GetBlockScore(transform.position, point);
            OnCheckDestroy();
        }
    }

    void UpdateHitMetrial()
    {
        if (hitBlockMaterial)
        {
            GetComponent<Renderer>().material = hitBlockMaterial;
        }
    }
    void OnCheckDestroy()
    {
        if (dontAutoDestroy)
        {
            return;
        }
        fadingTime = fadingTimeMax;
        isFading = true;
    }
}

using UnityEngine;
using SolrotixUtils;

/// <summary>
/// Combine the quality of the component
/// The use of the custom component blocks blocks into a Block class Pack
/// </summary>
public class BlockPack : MonoBehaviour
{
    public GameObject package;
    int point;


    /// <summary>
    /// 包裹打包点数
    /// </summary>
    /// <returns></returns>
    public int GetChildrenPoint()
    {
        if (!package)
        {
            Debug.LogError(transform.parent.name + "not set Block Pack");
            return 0;
        }
        package.gameObject.SetActive(true);
        var blocks = package.GetComponentsInChildren<Block>();

        point = 0;
        for (int i = 0; i < blocks.Length; i++)
        {
            var block = blocks[i];
            block.hasPushScore = true;
            point += block.GetScorePoint();
        }

        package.gameObject.SetActive(false);

        return point;
    }


    void Awake()
    {
        if (point == 0)
        {
            point = GetChildrenPoint();
        }
        GameManager.instance.pointMax += point;
    }

    void OnCollisionEnter(Collision other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }
        Destroy(gameObject);
        package.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }
}

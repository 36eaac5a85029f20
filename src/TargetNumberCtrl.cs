/*
 * Shows GameManager's point and pointTarget as "point/target" on a TextMesh, redrawing only when
 * either value differs from the last frame. When isFinalPointText is set, the text uses
 * dangerMaterial while the score is below target and safeMaterial otherwise.
 */
using UnityEngine;

public class TargetNumberCtrl : MonoBehaviour
{
    public TextMesh textMesh;
    public Material dangerMaterial;
    public Material safeMaterial;
    public bool isFinalPointText = true;

    /// <summary>
    /// Both start at 0, so while the score and target are both 0 nothing is drawn and Start's safe
    /// material remains.
    /// </summary>
    private int oldScoreValue = 0;
    private int oldTargetValue = 0;

    void Start()
    {
        textMesh.GetComponent<MeshRenderer>().material = safeMaterial;
        enabled = true;
    }

    void Update()
    {
        if (oldScoreValue != GameManager.instance.point || oldTargetValue != GameManager.instance.pointTarget)
        {
            oldScoreValue = GameManager.instance.point;
            oldTargetValue = GameManager.instance.pointTarget;
            if (textMesh)
            {
                textMesh.text = oldScoreValue + "/" + oldTargetValue;
            }

            if (isFinalPointText)
            {
                if (oldScoreValue < oldTargetValue)
                {
                    textMesh.GetComponent<MeshRenderer>().material = dangerMaterial;
                }
                else
                {
                    textMesh.GetComponent<MeshRenderer>().material = safeMaterial;
                }
            }
        }
    }
}

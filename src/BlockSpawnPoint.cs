using UnityEngine;

/// <summary>
/// Attach this component on a game object to mark it as a block spawn
/// point.
/// </summary>
public class BlockSpawnPoint : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
    void OnDrawGizmos()
    {
        // Draws the icon one unit above the point. The icon file is looked up in the Assets/Gizmos
        // folder.
        Gizmos.DrawIcon(transform.position + new Vector3(0,1,0), "icon_start.png");
    }

    void OnDrawGizmosSelected()
    {
        // The box uses local scale as its world size. Parent scale and rotation are ignored.
        Vector3 size = transform.localScale;
        Gizmos.DrawWireCube(transform.position, size);
    }


    // Update is called once per frame
    void Update ()
    {
	}
}

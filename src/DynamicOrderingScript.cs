using UnityEngine;

/// <summary>
/// Sets the draw order once at start, so it suits objects that don't move.
/// </summary>
public class DynamicOrderingScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer sprender = GetComponent<SpriteRenderer>();
        // Lower objects draw on top. For example, y = 1.35 gives order -135 and y = -2 gives 200.
        sprender.sortingOrder = Mathf.RoundToInt(transform.position.y * -100);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

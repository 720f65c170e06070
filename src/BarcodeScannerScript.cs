using UnityEngine;

/// <summary>
/// Lets the player drag this object with the left mouse button while the cursor is over it.
/// </summary>
public class BarcodeScannerScript : MonoBehaviour
{
    public ItemScanningScript ItemScanningScript;

    private bool hover;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

        if (hover)
        {


            // ScreenToWorldPoint needs a camera tagged MainCamera; z is dropped when the position
            // is assigned.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetKey(KeyCode.Mouse0))
            {
                gameObject.transform.position = new Vector2(mousePos.x, mousePos.y);
            }
        }
    }

    void OnMouseOver()
    {
        hover = true;
    }

    void OnMouseExit()
    {
        hover = false;
    }
}

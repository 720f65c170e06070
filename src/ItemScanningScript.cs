/*
 * Makes an item draggable with the mouse and stores the flags the scanning area sets on it. While
 * Controllable is true and the cursor is over the item, holding the left button moves the item to
 * the cursor's world position each frame. InCorrectArea and Scanned are written by the matching
 * area.
 */
using UnityEngine;

public class ItemScanningScript : MonoBehaviour
{
    public string Identifier;
    public bool Controllable = true;
    private bool InCorrectArea;
    private bool hover;
    public bool Scanned;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        if (Controllable == false)
        {
            return;
        }

        if (hover)
        {

            // Only x and y of the converted point are used, so the item is placed with z of zero.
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

    public void SetControllable(bool controllable)
    {
        Controllable = controllable;
    }
    public bool IsInCorrectArea()
    {
        return InCorrectArea;
    }
    public void SetCorrectAreaBoolean(bool Value)
    {
        InCorrectArea = Value;
    }

    public bool HasBeenScanned()
    {
        return Scanned;
    }

    public void SetScanned(bool val)
    {
        Scanned = val;
    }
}

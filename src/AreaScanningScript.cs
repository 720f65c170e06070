/*
 * Scores items dragged into a matching scanning area. An Items-layer object whose
 * ItemScanningScript Identifier equals this area's is flagged as in its correct area on contact.
 * The first such contact also reports a random score and the item's name to the scene state
 * manager and marks the item scanned, so re-entry adds nothing. Exit clears only the area flag.
 */
using UnityEngine;

public class AreaScanningScript : MonoBehaviour
{
    public ItemScanningScript ItemScanningScript;
    public string Identifier;
    public SceneStateManagerBehaviorScript SceneStateManagerBehaviorScript;

    private System.Random rand = new System.Random();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Items"))
        {
            ItemScanningScript ISS = collision.gameObject.GetComponent<ItemScanningScript>();
            if (Identifier.Equals(ISS.Identifier))
            {
                ISS.SetCorrectAreaBoolean(true);
                if (!ISS.HasBeenScanned())
                {
                    string name = collision.gameObject.name;
                    // Instantiated copies carry a "(Clone)" suffix, and stripping it reports the
                    // prefab's name.
                    name = name.Replace("(Clone)", "");
                    // The value lies between 10 and 50 with two decimals; e.g. 23.4567 becomes
                    // 2345.67, rounds to 2346, then 23.46.
                    double srand = rand.NextDouble() * 40 + 10;
                    srand = Mathf.Round((float)(srand * 100)) / 100;
                    SceneStateManagerBehaviorScript.IncrementScoreAndSetStatus(srand, name);
                    ISS.SetScanned(true);
                }
            }
        }
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Items"))
        {
            ItemScanningScript ISS = collision.gameObject.GetComponent<ItemScanningScript>();
            if (Identifier.Equals(ISS.Identifier))
            {
                ISS.SetCorrectAreaBoolean(false);
            }
        }
    }
}

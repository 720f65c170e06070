using UnityEngine;
using System;

/// <summary>
/// Customer that picks a random shopping list of distinct items when it spawns.
/// </summary>
public class NPCScript : MonoBehaviour
{

    private System.Random Random = new System.Random();
    private string[] Items;

    // Start is called before the first frame update
    void Start()
    {
        // The upper bound is exclusive, so a customer wants 3 or 4 items.
        int NumberOfItems = Random.Next(3, 5);
        (string, bool)[] ItemsNoRep = new (string, bool)[]
        {
            ("Tuna", false), ("Chocolate", false),
            ("MilkCarton", false), ("WaterBottle", false), ("CoffeeBag", false)
        };
        Items = new string[NumberOfItems];
        for (int i = 0; i < NumberOfItems; i++)
        {
            bool Assigned = false;
            // Retries until an unused item is hit. This ends because the count is below the pool
            // used.
            while (!Assigned)
            {
                // The upper bound is exclusive, so any of the five items can be drawn.
                int j = Random.Next(0, ItemsNoRep.Length);
                if (!ItemsNoRep[j].Item2)
                {
                    Items[i] = ItemsNoRep[j].Item1;
                    ItemsNoRep[j].Item2 = true;
                    Assigned = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        SpriteRenderer sprender = GetComponent<SpriteRenderer>();
        // Redone every frame because the NPC moves; lower y draws in front.
        sprender.sortingOrder = Mathf.RoundToInt(transform.position.y * -100);
    }

    public string[] GetItems()
    {
        return Items;
    }
}

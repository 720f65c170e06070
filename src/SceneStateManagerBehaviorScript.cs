/*
 * Runs one checkout scene. Start reads the current customer's item names from the game state
 * manager, spawns the matching prefab for each name near the spawn area, and creates one status
 * flag per name. Each scan calls IncrementScoreAndSetStatus, which adds money, marks one unmarked
 * item with that name and refreshes both labels. Update watches the flags, and once all are set it
 * disables item control, shows the game-over image and adds the score to the game state once.
 * Start must run before any scan, because it creates the list and flag array those calls use.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;

public class SceneStateManagerBehaviorScript : MonoBehaviour
{
    /// <summary>
    /// Next(-3, 3) excludes its upper bound, so each spawn offset is a whole number from -3 to 2.
    /// </summary>
    private System.Random Random = new System.Random();

    List<string> CurrentItems; // List of string that corresponds to where the item would be in the hashmap of [String -> Objects]

    /// <summary>
    /// Index i of this array matches index i of CurrentItems.
    /// </summary>
    bool[] ItemStatuses; // Keeps track of the item states, initalized in Start(),

    SceneLoad SceneLoader;

    private GameStateManagerScript gameStateManagerScript;

    public GameObject[] GroceryStoreItemsPrefabs;
    public GameObject SpawnAreaForItems;
    public TextMeshProUGUI ItemsLeft;
    public TextMeshProUGUI MoneyMade;

    public GameObject GameOverImage;

    public double SceneScore;

    private bool GameOver = false;

    /// <summary>
    /// Compares exact GameObject names in array order and returns the first match with its index,
    /// or (null, -1) when none matches.
    /// </summary>
    private (GameObject, int) FindObjectPrefabByName(string name)
    {
        for (int i = 0; i < GroceryStoreItemsPrefabs.Length; ++i)
        {
            if (GroceryStoreItemsPrefabs[i].name == name)
            {
                return (GroceryStoreItemsPrefabs[i], i);
            }
        }


        return (null, -1);
    }

    /// <summary>
    /// Returns the first match not yet scanned, so items sharing a name each set their own status
    /// slot.
    /// </summary>
    private int FindItemIndexInStringList(string name)
    {
        for (int i = 0; i < CurrentItems.Count; ++i)
        {
            if (name == CurrentItems[i] && !ItemStatuses[i])
            {
                return i;
            }
        }

        return -1;
    }

    void Start()
    {
        // Only the first object found with each tag is used, so each tag needs at least one object
        // in the scene.
        var GameManagers = GameObject.FindGameObjectsWithTag("GameController");
        var SceneManagers = GameObject.FindGameObjectsWithTag("SceneController");

        SceneLoader = SceneManagers[0].GetComponent<SceneLoad>();

        Debug.Log(GameManagers.Length);
        Debug.Log(GameManagers[0]);
        gameStateManagerScript = GameManagers[0].GetComponent<GameStateManagerScript>();

        CurrentItems = gameStateManagerScript.GetCurrentCustomerItems();

        Vector2 SpawnLocation = SpawnAreaForItems.transform.position;

        ItemStatuses = new bool[CurrentItems.Count];

        for (int i = 0; i < CurrentItems.Count; ++i)
        {
            var CustomerItemPrefab = FindObjectPrefabByName(CurrentItems[i]);

            if (CustomerItemPrefab.Item1 != null)
            {
                // For a spawn point at (10, 5), an item can appear anywhere from (7, 2) to (12,
                // 7), and it keeps the prefab's own rotation.
                Instantiate(CustomerItemPrefab.Item1, new Vector3(SpawnLocation.x + Random.Next(-3, 3), SpawnLocation.y + Random.Next(-3, 3)), CustomerItemPrefab.Item1.transform.rotation);
            }
        }

        UpdateItemsLeftText();
        UpdateMoneyMadeText();
    }

    // Update is called once per frame
    void Update()
    {
        // The GameOver flag keeps this block to one run. An empty flag array counts as finished,
        // so the game ends on the first frame.
        if (!GameOver && GameJUSTEnded())
        {
            var ItemsOnScreen = GameObject.FindGameObjectsWithTag("Items");

            foreach(GameObject gameObject in ItemsOnScreen)
            {
                var ItemScript = gameObject.GetComponent<ItemScanningScript>();
                ItemScript.SetControllable(false);
            }

            GameOverImage.SetActive(true);

            // A SceneScore of 12.6 rounds to 13, so 1013 is added to the game state.
            int Score = Mathf.RoundToInt((float)SceneScore);

            Debug.Log(Score);

            gameStateManagerScript.IncrementScore(Score + 1000);

            GameOver = true;
        }
    }

    private bool GameJUSTEnded()
    {
        bool ShouldEnd = true;

        foreach (bool status in ItemStatuses)
        {
            if (status == false)
            {
                ShouldEnd = false;
                break;
            }
        }

        return ShouldEnd;
    }

    public void IncrementScoreAndSetStatus(double value, string nameOfObject)
    {
        // When the name matches no unscanned item, the money is still added but no flag changes.
        int IndexOfItem = FindItemIndexInStringList(nameOfObject);

        SceneScore += value;
        UpdateMoneyMadeText();

        if (IndexOfItem > -1)
        {
            ItemStatuses[IndexOfItem] = true;
        }

        UpdateItemsLeftText();
    }

    private void UpdateItemsLeftText()
    {
        int NumberOfTrues = 0;

        foreach (bool status in ItemStatuses)
        {
            if (status == true)
            {
                NumberOfTrues += 1;
            }
        }

        // With five items and two scanned, the label reads "Items left: 3".
        ItemsLeft.text = "Items left: " + (ItemStatuses.Length - NumberOfTrues).ToString();
    }

    private void UpdateMoneyMadeText()
    {
        MoneyMade.text = "Money made: " + SceneScore.ToString() + "$";
    }

    public void ReturnToShop()
    {
        SceneLoader.LoadScene("MainShopScene");
    }

}

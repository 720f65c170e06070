/*
 * Holds state that survives scene loads: the total score, a simulated shift clock, customer
 * spawning, and the tutorial and game-over overlays. Awake and DontDestroyOnLoad keep a single
 * copy, so after each scene change Update finds UI objects and the player again by tag. While the
 * shop scene is active, every five seconds the clock advances five minutes and one customer spawns
 * per visit after CustomerIntervalInSeconds. The session ends when the score exceeds Goal or the
 * hour passes 20. Minigames report points through IncrementScore.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateManagerScript : MonoBehaviour
{
    private int Score = 0;
    private System.Random Random = new System.Random();
    private bool CustomerSpawned = false;
    private float CurrentCustomerTimer = 0;
    private float TimerUpdatingTimer = 0;
    private float SessionTimer = 0;
    private int ShiftHour = 8;
    private int ShiftMinutes = 0;
    public int CustomerIntervalInSeconds = 5;
    public int Goal;
    public GameObject[] CustomerPrefabs;
    public GameObject CustomerSpawnArea;
    public GameObject TutorialImage;
    private bool TutorialImageActive;

    private GameObject Player;
    private PlayerScript PlayerScript;
    private GameObject GameOverImage;
    private bool GameOver;
    private Vector2 LastPlayerPosition = Vector2.zero;

    private TMPro.TextMeshProUGUI ScoreText;
    private TMPro.TextMeshProUGUI ShiftTimeText;
    private TMPro.TextMeshProUGUI GoalAmtText;

    private List<string> CurrentCustomerItems;

    void Awake()
    {
        // The tag count includes this object, so more than one means another controller already
        // exists, and this component is removed instead of duplicating state.
        if (GameObject.FindGameObjectsWithTag("GameController").Length > 1)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        Player = GameObject.FindGameObjectsWithTag("Player")[0];
        PlayerScript = Player.GetComponent<PlayerScript>();

        TutorialImage = GameObject.FindGameObjectsWithTag("TutorialImage")[0];
        TutorialImage.SetActive(false);
        TutorialImageActive = false;

        LastPlayerPosition = Player.transform.position;

        FindUIObjects();
        UpdateUIText();
    }

    private void FindUIObjects()
    {
        GameObject[] UISEARCH = GameObject.FindGameObjectsWithTag("UITag");
        GameObject[] GameOverSearch = GameObject.FindGameObjectsWithTag("GameOverImage");

        GameOverImage = GameOverSearch[0];
        GameOverImage.SetActive(false);

        ScoreText = UISEARCH[0].GetComponent<TMPro.TextMeshProUGUI>();
        // Texts are chosen by index in the UITag search: 0 is score, 1 is goal and 2 is shift
        // time.
        ShiftTimeText = UISEARCH[2].GetComponent<TMPro.TextMeshProUGUI>();
        GoalAmtText = UISEARCH[1].GetComponent<TMPro.TextMeshProUGUI>();
    }
    private void UpdateUIText()
    {
        ScoreText.text = $"Score: {Score}";
        GoalAmtText.text = $"Goal: {Goal}";
        // Minutes are padded to two digits; e.g. hour 9 and minute 5 show as 9:05.
        ShiftTimeText.text = $"{ShiftHour}:{ShiftMinutes:00}";
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // A scene load destroys the old scene's tutorial image, which leaves this reference null,
        // so the new scene's image is found and hidden.
        if (TutorialImage == null)
        {
            TutorialImage = GameObject.FindGameObjectsWithTag("TutorialImage")[0];
            TutorialImage.SetActive(false);
            TutorialImageActive = false;
        }
        if (Input.GetKeyDown(KeyCode.H) && TutorialImageActive)
        {
            TutorialImage.SetActive(false);
            TutorialImageActive = false;
        }
        else if (Input.GetKeyDown(KeyCode.H) && !TutorialImageActive)
        {
            TutorialImage.SetActive(true);
            TutorialImageActive = true;
        }
        // Once the game is over, each frame only reapplies the overlay, so the clock and spawning
        // stop.
        if (GameOver)
        {
            GameOverUIAndLogicChanges();
            return;
        }

        if (SceneManager.GetActiveScene().name == "MainShopScene")
        {
            // Missing UI means the shop scene was just loaded again, so the UI is found again and
            // a new customer is allowed.
            if (ScoreText == null || ShiftTimeText == null || GoalAmtText == null || GameOverImage == null)
            {
                FindUIObjects();
                CustomerSpawned = false;
            }
            if (Player == null)
            {
                Player = GameObject.FindGameObjectsWithTag("Player")[0];
                PlayerScript = Player.GetComponent<PlayerScript>();
                Player.transform.position = new Vector2(1.943f, 1.349f);
            }

            UpdateUIText();

            // The score must exceed Goal, not merely reach it, and the shift ends once the hour
            // reaches 21.
            if (Score > Goal)
            {
                GameOver = true;
            } else if (ShiftHour > 20)
            {
                GameOver = true;
            }
            if (TimerUpdatingTimer < 5)
            {
                TimerUpdatingTimer += Time.deltaTime;
            }
            else
            {
                // Every five real seconds the clock advances five minutes; at minute 55 it wraps
                // to 0 and the hour increases, e.g. 8:55 becomes 9:00.
                if (ShiftMinutes < 55)
                {
                    ShiftMinutes += 5;
                }
                else
                {
                    ShiftMinutes = 0;
                    ShiftHour += 1;
                }
                ShiftTimeText.text = $"{ShiftHour}:{ShiftMinutes:00}";
                TimerUpdatingTimer = 0;
            }
            if (CurrentCustomerTimer < CustomerIntervalInSeconds)
            {
                CurrentCustomerTimer += Time.deltaTime;
            }
            else
            {
                // CustomerSpawned stays true until the scene is left or the UI is found again, so
                // at most one customer spawns per shop visit.
                if (!CustomerSpawned && !GameOver)
                {
                    CustomerSpawned = true;
                    SpawnCustomer();
                    CurrentCustomerTimer = 0;
                }
            }
        }
        else
        {
            // Leaving the shop resets the customer timer and flag, so a new customer can appear
            // after returning.
            CurrentCustomerTimer = 0;
            CustomerSpawned = false;
        }
    }

    private void SpawnCustomer()
    {
        GameObject CustomerToSpawn = CustomerPrefabs[Random.Next(0, CustomerPrefabs.Length)];
        if (CustomerSpawnArea == null)
        {
            CustomerSpawnArea = GameObject.FindGameObjectsWithTag("CustomerSpawnArea")[0];
        }
        // The position is set on the prefab before Instantiate, and the copy takes that position.
        CustomerToSpawn.transform.position = CustomerSpawnArea.transform.position;
        Instantiate(CustomerToSpawn);
    }

    public void SetCurrentCustomerItems(string[] items)
    {
        CurrentCustomerItems = items.ToList();
    }

    public List<string> GetCurrentCustomerItems()
    {
        return CurrentCustomerItems;
    }

    private void GameOverUIAndLogicChanges()
    {
        GameOverImage.SetActive(true);
        PlayerScript.SetControllable(false);
        GameObject.FindGameObjectsWithTag("GameOverImageScoreText")[0].GetComponent<TMPro.TextMeshProUGUI>().text = $"Score: {Score}";
    }

    public void IncrementScore(int score)
    {
        Score += score;
    }

    public void QuitApplication()
    {
        Application.Quit();
    }

    public void SetLastPlayerPosition(Vector2 playerPOS)
    {
        LastPlayerPosition = playerPOS;
    }
}

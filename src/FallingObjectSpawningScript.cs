/*
 * Runs the falling-object minigame: it spawns a random prefab at a fixed interval, counts down
 * GameDuration seconds on screen and keeps the running score, which the basket feeds in through
 * UpdateScore. When the countdown ends it disables the basket, shows the game-over image and adds
 * the minigame score to the persistent game state manager. LetTheSceneManagerDoItsThing then
 * returns to the shop scene through the persistent scene loader.
 */
using System.Data.SqlTypes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FallingObjectSpawningScript : MonoBehaviour
{
    public GameObject[] FallingObjects;
    public int GameDuration;
    public GameObject GameOverImage;
    public float SpawnRateSecondInterval = 2;
    public BasketScript Basket;
    public TMPro.TextMeshProUGUI ScoreText;
    public TMPro.TextMeshProUGUI TimerText;

    private float SpawningIntervalTimer = 0;
    private System.Random rand = new System.Random();
    private SceneLoad SceneLoader;
    private GameStateManagerScript GameStateManagerScript;
    private bool GameOver;
    private int GameScore = 0;
    private float CountdownTimer = 0;

    // Start is called before the first frame update
    void Start()
    {
        SpawnObject();
        ScoreText.text = "Score: 0";
        // Both controllers are located by tag, so the scene must contain objects tagged
        // SceneController and GameController, or indexing [0] on the empty result throws.
        SceneLoader = GameObject.FindGameObjectsWithTag("SceneController")[0].GetComponent<SceneLoad>();
        GameStateManagerScript = GameObject.FindGameObjectsWithTag("GameController")[0].GetComponent<GameStateManagerScript>();
    }

    // Update is called once per frame
    void Update()
    {

        if (SceneLoader == null)
        {
            SceneLoader = GameObject.FindGameObjectsWithTag("SceneController")[0].GetComponent<SceneLoad>();
        }
        if (!GameOver)
        {
            if (SpawningIntervalTimer < SpawnRateSecondInterval)
            {
                SpawningIntervalTimer += Time.deltaTime;
            }
            else
            {
                SpawnObject();
                SpawningIntervalTimer = 0;
            }

            if (CountdownTimer < GameDuration)
            {
                CountdownTimer += Time.deltaTime;
                float TimeRemaining = GameDuration - CountdownTimer;
                // The last frame can push CountdownTimer past GameDuration, so the remaining time
                // is clamped to keep the display from going negative.
                if (TimeRemaining < 0)
                {
                    TimeRemaining = 0;
                }
                TimerText.text = "Time left: " + TimeRemaining.ToString("0.00");
            }
            else
            {
                // End of timer/game
                GameOver = true;
                Basket.SetBasketActive(false);
                GameOverImage.SetActive(true);
                // GameOver is set just above, so this branch and the score transfer run only once.
                GameStateManagerScript.IncrementScore(GameScore);
            }
        }
    }

    public void LetTheSceneManagerDoItsThing()
    {
        SceneLoader.LoadScene("MainShopScene");
    }

    public void UpdateScore(int value)
    {
        GameScore += value;
        ScoreText.text = $"Score: {GameScore}";
    }

    void SpawnObject()
    {
        Vector2 position = new Vector2();
        // Next(-7, 7) has an exclusive upper bound, giving a whole-number x from -7 to 6.
        float x = rand.Next(-7, 7);
        position.Set(x, transform.position.y);
        Instantiate(FallingObjects[rand.Next(0, FallingObjects.Length)], position, transform.rotation);
    }
}

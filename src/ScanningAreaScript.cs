/*
 * Gates the checkout scanning minigame on a waiting customer. Every frame it finds missing scene
 * references again by tag, then arms itself and shows ReadySprite while the customer area reports
 * a customer, or shows NotReadySprite otherwise. When armed, trigger entry copies the customer's
 * items into the persistent game state manager, shows the proceed overlay and lists the items.
 * Proceed loads Minigame2 and GoBack hides the overlay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScanningAreaScript : MonoBehaviour
{
    public SceneLoad SceneLoadManagerScript;
    public CustomerAreaTriggerScript CustomerAreaTriggerScript;
    public GameStateManagerScript GameStateManagerScript;
    public GameObject ProceedImage;

    public TMPro.TextMeshProUGUI ItemsText;
    public Sprite ReadySprite;
    public Sprite NotReadySprite;

    private bool ReadyToLoad;
    private SpriteRenderer SpriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame so that null references, such as the persistent game state manager, are
        // filled before the customer check uses them.
        FindComponents();

        if (CustomerAreaTriggerScript.IsCustomerWaiting())
        { 
            ReadyToLoad = true;
            SpriteRenderer.sprite = ReadySprite;
        }
        else
        {
            ReadyToLoad = false;
            SpriteRenderer.sprite = NotReadySprite;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (ReadyToLoad == true)
        {
            string[] items = CustomerAreaTriggerScript.GetCurrentCustomerItems();
            GameStateManagerScript.SetCurrentCustomerItems(items);
            // Items are joined with commas, e.g. Tuna, Chocolate, CoffeeBag.
            string itemsString = string.Join(", ", items);
            ProceedImage.SetActive(true);
            ItemsText = GameObject.FindGameObjectsWithTag("EditableText")[0].GetComponent<TMPro.TextMeshProUGUI>();
            ItemsText.text = "This customer purchased: " + itemsString;
        }
    }

    private void FindComponents()
    {
        if (SceneLoadManagerScript == null)
        {
            SceneLoadManagerScript = GameObject.FindGameObjectsWithTag("SceneController")[0].GetComponent<SceneLoad>();
        }

        if (GameStateManagerScript == null)
        {
            GameStateManagerScript = GameObject.FindGameObjectsWithTag("GameController")[0].GetComponent<GameStateManagerScript>();
        }

        if (CustomerAreaTriggerScript == null)
        {
            CustomerAreaTriggerScript = GameObject.FindGameObjectsWithTag("CustomerSpawnArea")[0].GetComponent<CustomerAreaTriggerScript>();
        }

        if (ProceedImage == null)
        {
            ProceedImage = GameObject.FindGameObjectsWithTag("ScanningProceed")[0];
            // The overlay is hidden when first found, so it appears only after an armed trigger
            // entry.
            ProceedImage.SetActive(false);
        }
    }

    public void Proceed()
    {
        SceneManager.LoadScene("Minigame2", LoadSceneMode.Single);
    }

    public void GoBack()
    {
        ProceedImage?.SetActive(false);
    }
}

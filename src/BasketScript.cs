/*
 * Moves a player-controlled basket sideways and collects falling items for the minigame score.
 * While active, A/Left or D/Right sets horizontal velocity, and left wins when both are held.
 * Trigger contact with an Items-tagged object adds that item's score to the spawning script and
 * destroys the item. The spawning script switches the basket off when time runs out.
 */
using UnityEngine;

public class BasketScript : MonoBehaviour
{
    public bool BasketIsActive = true;
    public float MovementSpeed;

    private Rigidbody2D Rigidbody2D;
    public FallingObjectSpawningScript SceneManagementScript;

    // Start is called before the first frame update
    void Start()
    {
        Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!BasketIsActive)
        {
            return;
        }

        Vector2 Movement = Vector2.zero;
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            Movement = Vector2.left * MovementSpeed;
        }
        else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            Movement = Vector2.right * MovementSpeed;
        }

        // Keeps the existing vertical velocity so input drives only sideways motion; with no key
        // held, horizontal speed is zero.
        Rigidbody2D.velocity = new Vector2(Movement.x, Rigidbody2D.velocity.y);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Items"))
        {
            FallingObjectScript Script = collision.gameObject.GetComponent<FallingObjectScript>();
            SceneManagementScript.UpdateScore(Script.GetScore());
            if (collision.gameObject != null)
            {
                Destroy(collision.gameObject);
            } else
            {
                Debug.Log("Null check happened in OnTriggerEnter2D - Basket Script");
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Bounds"))
        {
            Rigidbody2D.velocity = Vector2.zero;
        }
    }

    public void SetBasketActive(bool val)
    {
        BasketIsActive = val;
    }

    public bool GetBasketActivity()
    {
        return BasketIsActive;
    }
}

/*
 * Drives the shop player character from the shared InputManager movement vector. Each frame while
 * controllable, it sets velocity to the input times MoveSpeed, orders the sprite by height and
 * feeds the animator. While moving, it also reports its position to the game state manager. At
 * game over the game state manager switches it off through SetControllable, which then holds the
 * player still.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    [SerializeField] private float MoveSpeed = 0.5f;
    public GameStateManagerScript GameStateManagerScript;
    public bool Controllable = true;

    private Vector2 Movement;
    private Rigidbody2D Rigidbody;
    private Animator Animator;

    private string Horizontal = "Horizontal";
    private string Vertical = "Vertical";
    private string LastHorizontal = "LastHorizontal";
    private string LastVertical= "LastVertical";
    // Start is called before the first frame update
    void Start()
    {
        Rigidbody = GetComponent<Rigidbody2D>();
        Animator = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // When not controllable, the player stops, and sorting and animation freeze.
        if (!Controllable)
        {
            Rigidbody.velocity = Vector2.zero;
            return;
        }
        SpriteRenderer sprender = GetComponent<SpriteRenderer>();
        // Lower objects draw on top: y = 1.5 gives order -150, and y = -0.2 gives 20.
        sprender.sortingOrder = Mathf.RoundToInt(transform.position.y * -100);

        Movement.Set(InputManager.Movement.x, InputManager.Movement.y);
        Rigidbody.velocity = (Movement * MoveSpeed);

        //Animations
        Animator.SetFloat(Horizontal, Movement.x);
        Animator.SetFloat(Vertical, Movement.y);
        // The Last parameters are written only while moving, so they keep the final non-zero
        // direction after the player stops.
        if (Movement != Vector2.zero)
        { 
            Animator.SetFloat(LastHorizontal, Movement.x);
            Animator.SetFloat(LastVertical, Movement.y);
            GameStateManagerScript.SetLastPlayerPosition(gameObject.transform.position);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Walls"))
        {
            // Stops the body on hitting a wall; the next frame's input sets velocity again.
            Rigidbody.velocity = Vector2.zero;
        }
    }

    public void SetControllable(bool controllable)
    {
        Controllable = controllable;
    }

    public bool IsControllable()
    { 
        return Controllable;
    }
}

using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Exposes the "Move" action value through a static field that PlayerScript reads each frame.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static Vector2 Movement;

    private PlayerInput PlayerInput;
    private InputAction MoveAction;

    private void Awake()
    {
        PlayerInput = GetComponent<PlayerInput>();

        // Throws in Awake if the PlayerInput's action asset has no "Move" action.
        MoveAction = PlayerInput.actions["Move"];
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Movement = MoveAction.ReadValue<Vector2>();
    }
}

using UnityEngine;

/// <summary>
/// Follows the player each frame at a fixed offset.
/// </summary>
public class CameraScript : MonoBehaviour
{
    public Transform PlayerLocation;
    public Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // z comes from the offset alone, so the camera's depth does not follow the player.
        transform.position = new Vector3(PlayerLocation.position.x + offset.x, PlayerLocation.position.y + offset.y, offset.z);
    }
}

using UnityEngine;

/// <summary>
/// Item that falls in the catching minigame. Removes itself after a timeout and carries its point
/// value.
/// </summary>
public class FallingObjectScript : MonoBehaviour
{
    public float DeletionTimeInSeconds = 5;
    public int HowMuchScoreIsItWorth;
    private float Timer;
    
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Destroyed once the accumulated time passes the limit, so missed items don't pile up.
        if (Timer > DeletionTimeInSeconds)
        {
            Destroy(gameObject);
        }
        else
        {
            Timer += Time.deltaTime;
        }
    }

    public int GetScore() { return HowMuchScoreIsItWorth; }
}

using UnityEngine;

public class TriggerScript : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// These Unity callbacks are empty, so the component does nothing.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
}

/*
 * Loads the configured scene through the shared scene loader as soon as any collider enters this
 * trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadTriggerScript : MonoBehaviour
{
    public SceneLoad SceneLoadManagerScript;
    public string SceneNameToBeLoaded;

    void Update()
    {
        
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        SceneLoadManagerScript.LoadScene(SceneNameToBeLoaded);
    }
}

/*
 * Keeps one scene loader alive across scenes and replaces the current scene by name; extra copies
 * remove themselves in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoad : MonoBehaviour
{
    void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("SceneController").Length > 1)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
    public void LoadScene(string SceneName)
    {
        SceneManager.LoadScene(SceneName, LoadSceneMode.Single);
    }
}

/*
 * Shows a confirmation overlay when something enters this trigger and offers to load the first
 * minigame. The overlay, found by the ProceedImage tag, starts hidden. Entering the trigger shows
 * it, GoBack hides it and LoadMinigame replaces the current scene with Minigame1. Each method
 * looks the overlay up again if its reference has become null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadProceedImageScript : MonoBehaviour
{
    private GameObject ProceedImage;

    // Start is called before the first frame update
    void Start()
    {
        ProceedImage = GameObject.FindGameObjectsWithTag("ProceedImage")[0];
        ProceedImage.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (ProceedImage == null)
        {
            ProceedImage = GameObject.FindGameObjectsWithTag("ProceedImage")[0];
            ProceedImage.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider entering the trigger shows the overlay, because no tag or layer is checked.
        if (ProceedImage != null)
            ProceedImage.SetActive(true);
        else
        {
            ProceedImage = GameObject.FindGameObjectsWithTag("ProceedImage")[0];
            ProceedImage.SetActive(true);
        }
    }

    public void LoadMinigame()
    {
        SceneManager.LoadScene("Minigame1", LoadSceneMode.Single);
    }

    public void GoBack()
    {
        if (ProceedImage != null)
            ProceedImage.SetActive(false);
        else
        {
            ProceedImage = GameObject.FindGameObjectsWithTag("ProceedImage")[0];
            ProceedImage.SetActive(false);
        }
    }
}

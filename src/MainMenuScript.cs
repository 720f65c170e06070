/*
 * Handles the main menu: it caps the frame rate at 60, loads the shop scene or quits from its
 * buttons, and toggles the tutorial image with H. TutorialImageActive mirrors the image's
 * visibility, so it must change together with SetActive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    public GameObject TutorialImage;
    private bool TutorialImageActive;

    public void Start()
    {
        Application.targetFrameRate = 60;
    }

    public void PlayGame()
    {
        SceneManager.LoadScene("MainShopScene", LoadSceneMode.Single);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Update()
    {
        // GetKeyDown fires on one frame only, so one press toggles once; the flag starts false, so
        // the first press shows the image.
        if (Input.GetKeyDown(KeyCode.H) && TutorialImageActive)
        {
            TutorialImage.SetActive(false);
            TutorialImageActive = false;
        }
        else if (Input.GetKeyDown(KeyCode.H) && !TutorialImageActive)
        {
            TutorialImage.SetActive(true);
            TutorialImageActive = true;
        }
    }

    /// <summary>
    /// Also sets TutorialImageActive, so the next H press hides the image.
    /// </summary>
    public void BringUpTutorialImage()
    {
        TutorialImage.SetActive(true);
        TutorialImageActive = true;
    }
}

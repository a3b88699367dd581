using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

// the ad asset that shows ads mainly on the edition main menu screen. 
public class AdScript : MonoBehaviour
{
    // whether or not we failed to get an ad.
    public static bool failed = false;
    // the error object
    public GameObject errorMessage;

    private void Start()
    {
        if (failed)
        {
            errorMessage.SetActive(true);
        }
    }

    private void Update()
    {

    }

    public void ShowVideo()
    {
        // video
        var videoOptions = new ShowOptions();
        // HandleShowResult reloads a scene on every outcome, so this callback decides whether the
        // player returns to the menu or sees the ad scene again.
        videoOptions.resultCallback = HandleShowResult;

        // If the "video" placement is not ready, nothing is shown and no callback fires, so the
        // player stays on this screen.
        if (Advertisement.IsReady("video"))
        {
            // make the ad
            Advertisement.Show("video", videoOptions);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // A failed ad leaves the ad counter untouched, so the menu keeps redirecting here until
        // one plays through; skipped ads count as shown.
        if (result == ShowResult.Failed)
        {
            // we failed!
            failed = true;
            // restart the ad
            SceneManager.LoadScene("Ad");
        }
        else
        {
            // the ad was shown
            // reset the player pref
            PlayerPrefs.SetInt("Ad Counter", 0);
            failed = false;
            // go back to the main menu
            SceneManager.LoadScene("Main Menu");
        }
    }
}

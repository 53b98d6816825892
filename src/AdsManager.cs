using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour
{
     //game ID is a code that we set for the game as default and will be able to change later upon deployment to the playstore - will be different for each platform
    private string gameID = "YOUR_GAME_ID";
    public GameObject mySiegeManager;
    public GameObject toMainMenuButton;
    public GameObject watchAdButton;
    //unity video ads placement
    private string placementID = "rewardedVideo";

    void Start()
    {  
        // The second argument turns off test mode, so live ads are requested; gameID has to be
        // replaced per platform before this can succeed.
        Advertisement.Initialize(gameID, false);
        Debug.Log("initialization passed somehow");
    }

    // Update is called once per frame
    void Update()
    {      
    }

    //functionality to see the add on the button click
    public void ShowRewardedVideo ()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        //Check if it's ready for this placement
        if (!Advertisement.IsReady(placementID))
    {
        Debug.Log("Not ready");
    }

        // Check if UnityAds ready before calling Show method: (this is JUST IN CASE)
        if (Advertisement.IsReady(placementID))
        {
            Advertisement.Show(placementID, options);
            Debug.Log("ShowRewardedVideo was called");
        }
        else
        {
            Debug.Log("Ads not ready for the rewarded placement");
        }
    }

    //this is where it happens
    public void HandleShowResult (ShowResult result)
    {
        // Only Finished grants currency and hides both buttons, so a skipped or failed ad leaves
        // the player free to try again.
        switch (result)
        {
            // the user finished watching AND got the reward for it
            case ShowResult.Finished:
                Debug.Log("Video completed - Offer a reward to the player");
                // The scene object is looked up by tag here, so the inspector field of the same
                // name is not what gets rewarded.
                GameObject mySiegeManager = GameObject.FindWithTag("SiegeManager");
                mySiegeManager.GetComponent<SiegeManager>().AddCurrencyForAds();                              
                // The label shows currencyCollected as read after AddCurrencyForAds has run.
                mySiegeManager.GetComponent<SiegeManager> ().bonusCurrencyForAdsText.text = "+ " + mySiegeManager.GetComponent<SiegeManager>().currencyCollected.ToString();
                toMainMenuButton.SetActive(false);
                watchAdButton.SetActive(false);

                break;


            //the user skipped the reward
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped - Do NOT reward the player");
                break;
            

            //something went wrong
            case ShowResult.Failed:
                Debug.LogError("Video failed to show");
                break;

            default:
                break;
        }
    }   
}

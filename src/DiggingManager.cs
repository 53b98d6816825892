/*
 * Runs the level's resource timer: each cooldown it adds income, refreshes the level text and
 * progress bar, and shows a floating "+n" label over the SiegeManager object. Close to the
 * objective it asks SiegeManager to spawn a survivor. OpenDecisionMakingPanel then halts income
 * and slows time. The player either keeps waiting, which raises the objective and the difficulty,
 * or escapes, which hands over to SiegeManager to complete the mission.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class DiggingManager : MonoBehaviour
{
    public float resourceCollectingCoolDown = 1f;
    public float resourceIncome = 1f;
    public float additionalObjective = 30f;

    private float timeStampResource;
    public float resourceCollected;
    public float currentMissionObjective;
    public float totalMissionObjective;
    public int currentMissionNumber;
    public Text resourcesText;
    private GameObject mySiegeManager;
    public GameObject textResourcePrefab;
    public Camera myCamera;
    public GameObject myTextCanvasGameObject;
    public Text currentMissionNumberText;
    public GameObject levelProgressBar;
    public bool isSurvivorSpawned;
    public bool isQuestionActive;
    public GameObject CallSurvivorButton;
    public GameObject decisionMakingPanel;


    void Start()
    {
        timeStampResource = Time.time + resourceCollectingCoolDown;
        mySiegeManager = GameObject.FindWithTag("SiegeManager");
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        currentMissionNumber = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber;
        // The objective grows by 3 per mission from a base of 37, e.g. mission 5 gives 37 + 15 =
        // 52.
        currentMissionObjective = 37f + myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber * 3f;
        totalMissionObjective = currentMissionObjective;
        resourcesText.text = "Level " + currentMissionNumber.ToString() + ": " + resourceCollected + "/" + totalMissionObjective.ToString();
    }



    void Update()
    {
        // Income stops once the siege has failed, and while the survivor question is open.
        if ((Time.time >= timeStampResource) && (mySiegeManager.GetComponent<SiegeManager>().isSiegeFailed == false) && (isQuestionActive == false))
        {
            GetResource();
        }
    }

    private void GetResource()
    {
        resourceCollected += resourceIncome;
        timeStampResource = Time.time + resourceCollectingCoolDown;
        resourcesText.text = "Level " + currentMissionNumber.ToString() + ": " + resourceCollected + "/" + totalMissionObjective.ToString();    
        PrintResourceText(resourceIncome);
        levelProgressBar.GetComponent<ProgressBarMover>().SetBarPosition(totalMissionObjective, resourceCollected);
        // Fires 5 short of the objective: with 52 the survivor spawns at 47. The flag blocks
        // repeats until the panel methods clear it.
        if ((resourceCollected >= totalMissionObjective - 5f) && (isSurvivorSpawned == false))
        {
            levelProgressBar.gameObject.SetActive(false);
            mySiegeManager.GetComponent<SiegeManager>().SpawnSurvivor();
            isSurvivorSpawned = true;
        }


    }

    public void PrintResourceText(float resourceToPrint)
    {
        // The world position is projected to screen coordinates for the UI label, and z is set to
        // 0.
        Vector3 textPosition = new Vector3(myCamera.WorldToScreenPoint(mySiegeManager.transform.position).x, myCamera.WorldToScreenPoint(mySiegeManager.transform.position).y, 0);
        GameObject textResource = Instantiate(textResourcePrefab, textPosition, Quaternion.identity);
        textResource.transform.SetParent(myTextCanvasGameObject.transform);
        textResource.GetComponentInChildren<Text>().text = "+" + resourceToPrint.ToString();
        // Each label is removed after 2.5 seconds.
        Destroy(textResource.gameObject, 2.5f);
    }

    public void OpenDecisionMakingPanel()
    {
        // Clearing the flag here cannot spawn another survivor yet, because isQuestionActive halts
        // GetResource until a choice is made.
        isSurvivorSpawned = false;
        isQuestionActive = true;
        // Time is slowed rather than stopped, so the scene keeps moving at 5% speed while the
        // panel is open.
        Time.timeScale = 0.05f;
        decisionMakingPanel.gameObject.SetActive(true);
    }

    public void KeepWaitingForSurvivor()
    {
        isSurvivorSpawned = false;
        // Raising the target by 30 moves the next survivor threshold, e.g. the objective goes from
        // 52 to 82, so the threshold goes from 47 to 77.
        totalMissionObjective += additionalObjective;
        decisionMakingPanel.gameObject.SetActive(false);
        isQuestionActive = false;
        levelProgressBar.GetComponent<ProgressBarMover>().SetBarPosition(totalMissionObjective, resourceCollected);
        levelProgressBar.gameObject.SetActive(true);
        mySiegeManager.GetComponent<SiegeManager>().IncreaseDifficulty();
        Time.timeScale = 1f;

    }

    public void EscapeToTheBase()
    {
        decisionMakingPanel.gameObject.SetActive(false);
        mySiegeManager.GetComponent<SiegeManager>().CompleteTheMission();
    }


}

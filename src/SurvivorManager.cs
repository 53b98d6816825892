/*
 * Opens the decision panel every messageCooldown seconds of scaled time after Start and slows time
 * to a tenth while it is open; KeepWaitingForSurvivor hides it and restores normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurvivorManager : MonoBehaviour
{

    public bool isSurvivorSpawned;
    public GameObject CallSurvivorButton;
    public GameObject decisionMakingPanel;
    public float messageTimeStamp;
    public float messageCooldown = 14f;
    public int[] survivorIDs;
    public int currentSurvivorID;

    public string[] survivorNames;

    // Start is called before the first frame update
    void Start()
    {
        messageTimeStamp = Time.time + messageCooldown;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > messageTimeStamp)
        {
            OpenDecisionMakingPanel();
            // Adding to the old stamp instead of Time.time keeps openings on a fixed grid of
            // cooldown steps.
            messageTimeStamp = messageTimeStamp + messageCooldown;
        }
    }

    public void OpenDecisionMakingPanel()
    {
        Time.timeScale = 0.1f;
        decisionMakingPanel.gameObject.SetActive(true);
    }

    public void KeepWaitingForSurvivor()
    {
        Time.timeScale = 1f;
        decisionMakingPanel.gameObject.SetActive(false);
    }
}

/*
 * Sets up the mission screen when it loads: it reads the mission number from the scene's
 * MetaGameManager, advances and saves it once when that manager flags a new mission, and fills the
 * level label and the next skill unlock text. GenerateNextMission raises the stored objective by 2
 * and the mission number by 1, then saves. Start then sets the mission material from the new
 * number, clears the new-mission flag in the manager and saves again. The panel methods only show
 * or hide the missions panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionsManager : MonoBehaviour
{

    public int missionType;
    public float currentMissionObjective = 100f;
    public float missionProgress;
    public bool isNewMission;

    public Text missionNameText;
    public Text missionDescText;
    public GameObject missionsPanel;

    public int currentMissionNumber;

    public string[] missionNames;
    public string[] missionDescriptions;
    public Text currentMissionDescription;
    public Text currentMissionNumberText;

    public GameObject groundGameObject;

    public int nextSkillNumber;
    public int nextSkillLevel;
    public Text nextSkillText;


    // Start is called before the first frame update
    void Start()
    {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");

        currentMissionNumber = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber;

        isNewMission = myMetaGameManager.GetComponent<MetaGameManager>().isNewMission;
        if (isNewMission == true)
        {
            GenerateNextMission();
            // currentMissionNumber/2 is integer division before the rounding, so mission 7 gives
            // material 3.
            myMetaGameManager.GetComponent<MetaGameManager>().currentMissionMaterial = Mathf.RoundToInt(currentMissionNumber/2);
            isNewMission = false;
            // The cleared flag is written back and saved, so a later Start of this scene reads
            // false and does not advance the mission again.
            myMetaGameManager.GetComponent<MetaGameManager>().isNewMission = isNewMission;
            myMetaGameManager.GetComponent<MetaGameManager>().Save();
        }
        currentMissionNumberText.text = "Level " + currentMissionNumber.ToString();

        // Takes the first unlock level that the current mission has not reached yet, so the list
        // must be in ascending order for this to find the next one.
        for (int i = 0; i < myMetaGameManager.GetComponent<MetaGameManager>().skillUnlockLevels.Length; i++)
        {
            if (currentMissionNumber < myMetaGameManager.GetComponent<MetaGameManager>().skillUnlockLevels[i])
            {
                nextSkillNumber = i;
                nextSkillLevel = myMetaGameManager.GetComponent<MetaGameManager>().skillUnlockLevels[i];
                break;
            }
        }
        // If no unlock level is above the current mission, the loop leaves nextSkillNumber at its
        // earlier value (0 by default), and the text shows that entry's level.
        nextSkillText.text = "Beat level " + myMetaGameManager.GetComponent<MetaGameManager>().skillUnlockLevels[nextSkillNumber] + " to unlock new skill" ;
    }

    // Update is called once per frame
    void Update()
    {  
    }

    public void GenerateNextMission()
    {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");

        myMetaGameManager.GetComponent<MetaGameManager>().currentMissionObjective = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionObjective + 2;
        myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber + 1;

        currentMissionNumber = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber;

        isNewMission = false;

        myMetaGameManager.GetComponent<MetaGameManager>().Save();
    }

    public void CheckMissionProgress()
    {

    }

    public void EndMission()
    {

    }

    public void ShowMissionsPanel()
    {
        missionsPanel.gameObject.SetActive(true);
    }

    public void CloseMissionsPanel()
    {
        missionsPanel.gameObject.SetActive(false);
    }
}

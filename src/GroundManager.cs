/*
 * On Start, reads MetaGameManager's currentMissionMaterial index, stores it in a public field, and
 * gives this object's MeshRenderer the matching entry of missionGroundMaterials.
 */
using UnityEngine;

public class GroundManager : MonoBehaviour
{
    public int currentMissionMaterial;

    // Use this for initialization
    void Start()
    {
        PaintTheGround();
    }

    // Update is called once per frame
    void Update()
    {
    }


    private void PaintTheGround()
    {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        currentMissionMaterial = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionMaterial;
        gameObject.GetComponent<MeshRenderer>().material = myMetaGameManager.GetComponent<MetaGameManager>().missionGroundMaterials[currentMissionMaterial];
    }
}

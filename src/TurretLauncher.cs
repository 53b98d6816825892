/*
 * Puts this object at a start position and, once launched, moves it toward negative z each frame.
 * Launching also activates its first child. ClearSave deletes the playerInfo.dat save file under
 * persistentDataPath.
 */
using UnityEngine;
using System.IO;

public class TurretLauncher : MonoBehaviour
{

    public float flyingSpeed;

    private Vector3 turretFlightProgress;
    private Vector3 startingPosition;

    public float startingPositionX;
    public float startingPositionY = -2f;
    public float startingPositionZ = -0.801f;

    public bool isLaunched;

    public float launchingInvokeDelay = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // Start overwrites any Inspector value, so every launch begins at 0.3.
        flyingSpeed = 0.3f;
        turretFlightProgress = new Vector3(0, 0, -0.001f);
        startingPosition = new Vector3(startingPositionX, startingPositionY, startingPositionZ);

        this.gameObject.transform.position = startingPosition;
        isLaunched = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isLaunched)
        {
            Vector3 toTheTop = new Vector3(0f, 0f, Time.deltaTime * flyingSpeed);
            this.gameObject.transform.position -= toTheTop;
            // Speed grows per frame, not per second: from 0.3, after 60 frames it is about 0.3 ×
            // 1.05^60 ≈ 5.6.
            flyingSpeed *= 1.05f;
        }
    }

    public void LaunchTheTurret()
    {
        // The object needs at least one child, or GetChild(0) throws.
        GameObject turret = this.gameObject.transform.GetChild(0).gameObject;
        turret.SetActive(true);
        isLaunched = true;
    }

    public void LaunchTheTurretInvoked()
    {
        Invoke("LaunchTheTurret", launchingInvokeDelay);
    }


    public void ClearSave()
    {
        if (File.Exists(Application.persistentDataPath
          + "/playerInfo.dat"))
        {
            File.Delete(Application.persistentDataPath
              + "/playerInfo.dat");
        }
    }



}

/*
 * Loads scenes by name for UI actions. StartActionPhase first launches the turret through its
 * TurretLauncher, then uses Invoke with the method name to wait timeToSeeTheRocket seconds before
 * loading the action phase. ToUpgrades restores Time.timeScale to 1 before loading, undoing the
 * slow-down PlayersTurret applies on level-up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
    public GameObject playersTurretInTheCity;
    public float timeToSeeTheRocket = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void StartActionPhase()
    {
        playersTurretInTheCity.GetComponent<TurretLauncher>().LaunchTheTurret();
        Invoke("ToActionPhase", timeToSeeTheRocket);
    }

    public void ToActionPhase()
    {
        SceneManager.LoadScene("ActionPhase");

    }

    public void ToUpgrades()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("Upgrades");
    }
}

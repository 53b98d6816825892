using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches to the Upgrades scene after autoLoadNextLevelAfter seconds.
/// </summary>
public class UpgradesLoader : MonoBehaviour
{
    public float autoLoadNextLevelAfter;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("ToUpgrades", autoLoadNextLevelAfter);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToUpgrades()
    {
        // The scene must be named "Upgrades" in the build settings.
        SceneManager.LoadScene("Upgrades");
    }
}

using UnityEngine;
using UnityEngine.UI;

// defines the behaviour and mechanics of the Upgrades section
public class MetaUpgradesManager : MonoBehaviour
{
    public Text currencyText;
    private float currencyBank;
    public float[] upgradesValues; //contains the current values of udgrades
    public float[] upgradesBasePrices; //contains the base values for the upgrade(cost if the line is being bought for the first time)
    public float[] upgradesMultipliers; //defines incremential increase for the line price (so the more the player buys the 'firing range' upgrade the more expensive each new purchase becomes)
    public float upgradesIncrease = .12f; //defines the bonus percentage of the investment per every 'purchase' attempted of the line
    public int[] upgradeLevels; //stores the levels (number of additional purchases) available for each line
    public Text[] upgradePriceTexts;
    public float[] upgradePrices;
    public GameObject upgradeAvailableSign; //lights up if there is currency to make any purchase
    public GameObject upgradesPanel;

    //making this open/close too 
    public GameObject creditsPanel;
    public GameObject creditsButton; //adding since we need to turn this off 
    public GameObject[] upgBuildings;
    public string[] upgBuildingNames;
    public string[] upgBuildingDescriptions;
    private Vector3 positionShiftByUpg = new Vector3(0,0,-.36f);
    private float currentUpgradeLevel;
    private GameObject currentUpgBuilding;
    public int currentUpgradeID;
    public int maxUpgradeLevel = 3; //used to restrict the level of upgrades

    //DISPLAY UPGRADE INFORMATION
    public Text currentUpgBuildingName;
    public Text currentUpgBuildingDesc;
    public Text currentUpgradePriceText;

    //the good old SELECT MECHANIC
    public Material unselectedBuildingMat;
    public Material selectedBuildingMat;
    public GameObject textNotEnoughCurrencyPrefab;
    public Camera myCamera;
    public GameObject myTextCanvasGameObject;
    public GameObject investButton;

    public float totalUpgradesPurchased;
    public float totalXPBonus;
    public int peopleSaved;
    public Text peopleSavedText;
    public string privacyPolicyUrl = "http://game-studio.example/privacy-policy.html";

    void Start()
    {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        currencyBank = myMetaGameManager.GetComponent<MetaGameManager>().currencyObtained;
        currencyText.text = currencyBank.ToString();
        peopleSaved = myMetaGameManager.GetComponent<MetaGameManager>().peopleSaved;
        peopleSavedText.text = "People saved: " + peopleSaved.ToString();
        currentUpgradeID = 0;
        // UPGRADES/BUIDLINGS INITIALIZATION: number of elements in upgrades defines the how many upgrades /and how many building options you can rotate through
        for (int u = 0; u < upgradesValues.Length; u++)
        {
            upgradeLevels[u] = myMetaGameManager.GetComponent<MetaGameManager>().upgradesLevels[u];
            upgradesValues[u] = myMetaGameManager.GetComponent<MetaGameManager>().upgradesValuesToBeUsed[u];
            // Price is base times multiplier to the level, e.g. base 100, multiplier 1.5, level 2
            // gives 225.
            upgradePrices[u] = upgradesBasePrices[u] * Mathf.Pow(upgradesMultipliers[u], upgradeLevels[u]);
            // Buildings are shifted once per owned level so their position reflects saved
            // progress.
            for (int i = 0; i < upgradeLevels[u]; i++)
            {             
                upgBuildings[u].gameObject.transform.position = upgBuildings[u].gameObject.transform.position + positionShiftByUpg;
            }
        }
        //UPGRADES AVAILBLE INDICATOR
        CheckUpgradeAvailability();
        CalculateXPBonus();
    }
    void Update()
    {
    }

    public void buyUpgrade()
    {
        //checks for currency and the level cap restriction
        if (upgradeLevels[currentUpgradeID] < maxUpgradeLevel)
        {       
            if (upgradePrices[currentUpgradeID] <= currencyBank) 
            {
                // purchase upgrades - all pariables that consist part of the upgrade + remove the purchase price
                upgradesValues[currentUpgradeID] += upgradesIncrease;
                GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
                myMetaGameManager.GetComponent<MetaGameManager>().upgradesValuesToBeUsed[currentUpgradeID] = upgradesValues[currentUpgradeID];
                // Currency is written back to MetaGameManager before Save so the deduction
                // persists.
                currencyBank -= upgradePrices[currentUpgradeID];
                myMetaGameManager.GetComponent<MetaGameManager>().currencyObtained = currencyBank;
                currencyText.text = currencyBank.ToString();
                upgradeLevels[currentUpgradeID] += 1;
                myMetaGameManager.GetComponent<MetaGameManager>().upgradesLevels[currentUpgradeID] = upgradeLevels[currentUpgradeID];
                Debug.Log(upgradeLevels[currentUpgradeID]);
                // Price is recomputed at the new level, so the next purchase costs one more
                // multiplier step.
                upgradePrices[currentUpgradeID] = upgradesBasePrices[currentUpgradeID] * Mathf.Pow(upgradesMultipliers[currentUpgradeID], upgradeLevels[currentUpgradeID]);

                //main manipulations
                upgBuildings[currentUpgradeID].gameObject.transform.position = upgBuildings[currentUpgradeID].gameObject.transform.position + positionShiftByUpg;
                myMetaGameManager.GetComponent<MetaGameManager>().Save();
            }
            else
            {
                Debug.Log("Not enough currency!");
                PrintNotEnoughCurrency();
            }
        }
        else
        {
            Debug.Log("Upgrade maxed out!");
        }

        //common functions that have to called after a purchase
        UpdateUpgradeInfo();
        CalculateXPBonus();
        CheckUpgradeAvailability();
    }

    public void ListUpgradesLeft()
    {
        currentUpgBuilding = upgBuildings[currentUpgradeID];
        currentUpgBuilding.GetComponent<MeshRenderer>().material = unselectedBuildingMat;
        currentUpgradeID--;
        if (currentUpgradeID < 0)
        {
            // Left wraps from the first upgrade to the last; this assumes upgradeLevels and
            // upgBuildings have the same length.
            currentUpgradeID = upgradeLevels.Length-1;
        }
        UpdateUpgradeInfo();
    }
    public void ListUpgradesRight()
    {
        currentUpgBuilding = upgBuildings[currentUpgradeID];
        currentUpgBuilding.GetComponent<MeshRenderer>().material = unselectedBuildingMat;
        currentUpgradeID++;
        if (currentUpgradeID > upgradeLevels.Length - 1)
        {
            currentUpgradeID = 0;
        }
        UpdateUpgradeInfo();
    }

    public void ShowUpgradesPanel()
    {
        creditsButton.gameObject.SetActive(false);
        currencyText.gameObject.SetActive(true);
        upgradesPanel.gameObject.SetActive(true);
        creditsButton.gameObject.SetActive(false);
        peopleSavedText.gameObject.SetActive(false);
        UpdateUpgradeInfo();
    }

    public void UpdateUpgradeInfo()
    {
        currentUpgBuilding = upgBuildings[currentUpgradeID];
        currentUpgBuilding.GetComponent<MeshRenderer>().material = selectedBuildingMat;
        currentUpgBuildingName.text = upgBuildingNames[currentUpgradeID];
        upgradePrices[currentUpgradeID] = upgradesBasePrices[currentUpgradeID] * Mathf.Pow(upgradesMultipliers[currentUpgradeID], upgradeLevels[currentUpgradeID]);
        currentUpgradePriceText.text = upgradePrices[currentUpgradeID].ToString();
        if (upgradeLevels[currentUpgradeID] == maxUpgradeLevel)
        {
            currentUpgradePriceText.text = "MAXED OUT";
        }
        CalculateXPBonus();
        currentUpgBuildingDesc.text = "Develop your base to gain more experience from zombies. Current XP bonus: " + totalXPBonus.ToString() + "%";
    }

    public void PrintNotEnoughCurrency()
    {
        Vector3 textPosition = new Vector3(investButton.transform.position.x, investButton.transform.position.y, investButton.transform.position.z);
        GameObject notEnoughCurrencyText = Instantiate(textNotEnoughCurrencyPrefab, textPosition, Quaternion.identity);
        notEnoughCurrencyText.transform.SetParent(myTextCanvasGameObject.transform);
        Destroy(notEnoughCurrencyText.gameObject, 4f);
    }

    public void CloseUpgradesPanel()
    {
        currencyText.gameObject.SetActive(false);
        upgradesPanel.gameObject.SetActive(false);
        // currentUpgBuilding is set only by listing or UpdateUpgradeInfo, so closing before the
        // panel was shown hits a null.
        currentUpgBuilding.GetComponent<MeshRenderer>().material = unselectedBuildingMat;
        creditsButton.gameObject.SetActive(true);
        peopleSavedText.gameObject.SetActive(true);
    }

    public void ShowCreditsPanel()
    {
        creditsPanel.gameObject.SetActive(true);
        creditsButton.gameObject.SetActive(false);
        peopleSavedText.gameObject.SetActive(false);
    }

    public void CloseCreditsPanel()
    {
        creditsPanel.gameObject.SetActive(false);
        creditsButton.gameObject.SetActive(true);
        peopleSavedText.gameObject.SetActive(true);
    }

    public void CheckUpgradeAvailability()
    {
        upgradeAvailableSign.gameObject.SetActive(false);
        for (int i = 0; i < upgradePrices.Length; i++)
        {
            // The sign lights if any line below maxUpgradeLevel is affordable.
            if (upgradeLevels[i] < maxUpgradeLevel && upgradePrices[i] <= currencyBank)
            {
                upgradeAvailableSign.gameObject.SetActive(true);
            }
        }
    }

    public void CalculateXPBonus()
    {
        totalUpgradesPurchased = 0;
        for (int i = 0; i < upgradesValues.Length; i++)
        {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        // Levels are reloaded from MetaGameManager, overwriting the local array each time the
        // bonus is computed.
        upgradeLevels[i] = myMetaGameManager.GetComponent<MetaGameManager>().upgradesLevels[i];
            for (int j = 0; j < upgradeLevels[i]; j++)
            {
                totalUpgradesPurchased += 1;
            }
        }
        Debug.Log(totalUpgradesPurchased);
        // Each purchase adds upgradesIncrease as a percentage, e.g. 5 purchases at 0.12 give 60
        // percent.
        totalXPBonus = totalUpgradesPurchased * upgradesIncrease * 100;
        Debug.Log(totalXPBonus);
    }

    public static void OpenURL(string privacyPolicyUrl) {
        Application.OpenURL(privacyPolicyUrl);
    }
}

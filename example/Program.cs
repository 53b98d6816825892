/*
 * Plays through the example game in place of both the player and the engine's host. It sets
 * Scenes.LayOut as the scene builder and loads the main menu. It runs frames for 2.5 seconds, half
 * a second past the 2-second autoLoadNextLevelAfter that Scenes gives the menu's loader. After
 * that it alternates base visits and levels: a first level played with taps and followed by a
 * rewarded ad, a return to the base, then a second level played without taps. Every step reads the
 * game back through the static fields that Scenes refills when it lays out a scene, so a scene has
 * to be loaded and run before its fields are read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the host's part: the engine stand-in loads the scenes that Scenes lays out, and this
/// program runs frames, taps and clicks buttons as a player would, printing what the game shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Switched off before any scene loads so that Debug output is kept apart from the lines
        // Say prints.
        Debug.logEnabled = false;
        Engine.layOut = Scenes.LayOut;
        Say("Save file: " + Application.persistentDataPath + "/playerInfo.dat");
        SceneManager.LoadScene("MainMenu");
        // At the default step of 0.02 seconds this is about 125 frames.
        Engine.Run(2.5f);
        VisitBase();

        // This is the ScenesManager laid out with the base scene; laying out the action phase
        // replaces the field with a new one.
        Scenes.scenesManager.StartActionPhase();
        Engine.Run(0.3f);
        // The city turret's pad starts at z -0.801 (set in Scenes.Upgrades), so this line shows
        // how far the launch has moved it after 0.3 seconds.
        Say("The city turret takes off: z " + Scenes.scenesManager.playersTurretInTheCity.transform.position.z.ToString("0.000"));
        Engine.Run(0.5f);
        PlayLevel(true);
        Scenes.ads.ShowRewardedVideo();
        Say("Ad watched: bonus " + Scenes.siege.bonusCurrencyForAdsText.text + ", ad button shown: " + Scenes.ads.watchAdButton.activeSelf);
        // A requested load happens at the end of a frame, so a tenth of a second of frames is
        // enough before the base is read again.
        Scenes.scenesManager.ToUpgrades();
        Engine.Run(0.1f);
        VisitBase();

        Scenes.scenesManager.StartActionPhase();
        Engine.Run(1f);
        PlayLevel(false);
        // MetaGameManager.instance outlives the scene loads, so it still holds what the two levels
        // added.
        Say("Saved: currency " + MetaGameManager.instance.currencyObtained + ", mission " + MetaGameManager.instance.currentMissionNumber);
    }

    private static void Say(string line) => System.Console.WriteLine(line);

    private static void VisitBase()
    {
        Say("Base: " + Scenes.missions.currentMissionNumberText.text + ". " + Scenes.missions.nextSkillText.text + ". " + Scenes.upgrades.peopleSavedText.text);
        Scenes.missions.ShowMissionsPanel();
        Say("Missions panel open: " + Scenes.missions.missionsPanel.activeSelf);
        Scenes.missions.CloseMissionsPanel();
        MetaUpgradesManager upgrades = Scenes.upgrades;
        upgrades.ShowUpgradesPanel();
        for (int i = 0; i < 2; i++)
        {
            // Name and price are read before buying, so the printed line names what was bought.
            // Comparing the level before and after the purchase tells a purchase from a refusal.
            // The price text "MAXED OUT" tells a maxed building from one the player cannot afford.
            string building = upgrades.currentUpgBuildingName.text, price = upgrades.currentUpgradePriceText.text;
            int level = upgrades.upgradeLevels[upgrades.currentUpgradeID];
            upgrades.buyUpgrade();
            Say(upgrades.upgradeLevels[upgrades.currentUpgradeID] > level
                ? "Bought " + building + " for " + price + ": level " + upgrades.upgradeLevels[upgrades.currentUpgradeID] + ", next price " + upgrades.currentUpgradePriceText.text + ", currency " + upgrades.currencyText.text
                : building + (price == "MAXED OUT" ? " is maxed out" : " costs " + price + ": not enough currency (" + upgrades.currencyText.text + ")"));
            // Moves the selection on, so the second pass deals with the next building.
            upgrades.ListUpgradesRight();
        }
        Say(upgrades.currentUpgBuildingDesc.text);
        upgrades.CloseUpgradesPanel();
        upgrades.ShowCreditsPanel();
        MetaUpgradesManager.OpenURL(upgrades.privacyPolicyUrl);
        upgrades.CloseCreditsPanel();
    }

    // Plays until the result pop-up shows. A tapping player turns the turret towards the enemy
    // nearest to the digger and escapes with the survivor; one who doesn't tap keeps waiting.
    private static void PlayLevel(bool tapping)
    {
        SiegeManager siege = Scenes.siege;
        PlayersTurret turret = Scenes.turret;
        // One frame lets the new level's scripts wake and start before the briefing labels and the
        // time scale are read.
        Engine.Frame();
        Say("Briefing: " + siege.enemyNameFirst.text + " (" + siege.enemyDescFirst.text + ") and " + siege.enemyNameSecond.text + " (" + siege.enemyDescSecond.text + "); time scale " + Time.timeScale);
        siege.CloseBriefingPanel();
        // Each flag lets its event be printed only once per level.
        bool shot = false, killed = false, tapped = false, paused = false;
        float start = Time.time;
        // The 300-second cap is measured in Time.time, which Engine advances by scaled time, so
        // slowed or paused play stretches it.
        while (!siege.missionAccomplishedPopUp.activeSelf && Time.time < start + 300f)
        {
            Engine.Frame();
            if (!shot && turret != null && turret.comboCounter > 0)
            {
                shot = true;
                Say("Enemies come and the turret shoots, at range " + turret.attackRadius);
            }
            if (!killed && turret != null && turret.xpCollected > 0)
            {
                killed = true;
                Say("First kill: " + turret.xpCollectedText.text);
            }
            // Five game seconds in, the game is paused and the pause call is made again; the time
            // scale and panel state are printed between the two calls.
            if (!paused && Time.time > start + 5f)
            {
                paused = true;
                siege.PauseTheGame();
                Say("Paused: time scale " + Time.timeScale + ", pause panel " + siege.pauseMenuPanel.activeSelf);
                siege.PauseTheGame();
            }
            if (turret != null && turret.skillSelectionPanel.activeSelf) PickSkill();
            if (Scenes.digging.decisionMakingPanel.activeSelf)
            {
                Say("The survivor reached the digger (people saved " + siege.peopleSavedNumberText.text + "); " + Scenes.digging.resourcesText.text);
                // A tapping player leaves with the survivor; the other keeps waiting and prints
                // the new goal.
                if (tapping) Scenes.digging.EscapeToTheBase();
                else
                {
                    Scenes.digging.KeepWaitingForSurvivor();
                    Say("Keep waiting: the goal is now " + Scenes.digging.totalMissionObjective);
                }
            }
            // Tap is called every frame before !tapped is tested, so later taps still turn the
            // turret; only the first is reported, after 0.4 seconds of frames.
            if (tapping && turret != null && Tap(turret) && !tapped)
            {
                tapped = true;
                Engine.Run(0.4f);
                // The first Image found under the turret's text canvas is taken to be the tap
                // feedback circle.
                UnityEngine.UI.Image circle = turret.myTextCanvasGameObject.GetComponentInChildren<UnityEngine.UI.Image>();
                Say("Tap: the turret turns to " + Where(turret.transform.position) + ", tutorial shown: " + siege.tutorialText.activeSelf
                    + ", tap circle at " + Where(circle.transform.position) + " faded to " + circle.alpha);
            }
        }
        Say(siege.levelResultText.text + ": currency " + siege.currencyObtainedText.text + ", people saved " + siege.peopleSavedNumberText.text);
    }

    /// <summary>
    /// Clicks the first active skill button by calling the entry at the same index in
    /// Scenes.skillClicks, so that array must list the handlers in button order. Damage is read
    /// before the click so that the change can be printed.
    /// </summary>
    private static void PickSkill()
    {
        for (int i = 0; i < Scenes.skills.skillButtons.Length; i++)
            if (Scenes.skills.skillButtons[i].activeSelf)
            {
                float damage = Scenes.turret.turretDamage;
                Scenes.skillClicks[i](Scenes.skills);
                Say("Level up: " + Scenes.turret.xpCollectedText.text + "; skill " + i + " picked: damage " + damage + " -> " + Scenes.turret.turretDamage + ", time scale " + Time.timeScale);
                return;
            }
    }

    // Taps when the enemy nearest to the digger is on another side than the resting turret.
    private static bool Tap(PlayersTurret turret)
    {
        Vector3 at = turret.transform.position;
        // The turret counts as at rest only when it lies on an axis, with x or y within 0.01 of
        // zero; when both are off axis it is still turning, and no tap is made.
        if (Mathf.Abs(at.x) > 0.01f && Mathf.Abs(at.y) > 0.01f) return false;
        GameObject nearest = null;
        // Keeps the tagged enemy nearest the origin among those closer than 1.6; enemies farther
        // out are ignored.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            if (Vector3.Distance(enemy.transform.position, Vector3.zero) < (nearest == null ? 1.6f : Vector3.Distance(nearest.transform.position, Vector3.zero)))
                nearest = enemy;
        if (nearest == null || Side(nearest.transform.position) == Side(at)) return false;
        // The touch is placed at the turret's own position scaled by 100. It is seen in the next
        // frame's Update, because Frame clears Input.touches only after Update.
        Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(at.x * 100f, at.y * 100f) });
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// Maps an angle to a quarter: 0 right, 1 up, 2 left, 3 down. The added 4 keeps negative angles
    /// positive. For (0, 0.8): 90/90 + 4 = 5, and 5 % 4 = 1. For (0, -0.8): -1 + 4 = 3. For (-1,
    /// 0.1): about 174.3/90 + 4 = 5.94, which rounds to 6, and 6 % 4 = 2.
    /// </summary>
    private static int Side(Vector3 p) => (int)Mathf.Round(Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg / 90f + 4f) % 4;

    private static string Where(Vector3 p) => "(" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ")";
}

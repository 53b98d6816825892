using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static and shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no objects, no save (kept in a folder of the tests' own) and the
/// example's scenes as the host's layout.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Engine.layOut = Scenes.LayOut;
        Debug.logEnabled = false;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        File.Delete(SaveFile);
    }

    protected static string SaveFile => Application.persistentDataPath + "/playerInfo.dat";
    protected static MetaGameManager Meta => MetaGameManager.instance;

    // Loads a scene and runs the frame in which its scripts wake and start.
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    // The splash, which makes the MetaGameManager; a new game at the mission is saved for the
    // level to load, with lineup 1 as the last one, so that mission 1 rolls lineup 0.
    protected static void StartGame(int mission = 1)
    {
        Load("MainMenu");
        Meta.currentMissionNumber = mission;
        Meta.previousEnemiesLineup = 1;
        Meta.isNewGame = true;
        Meta.isNewMission = false;
        Meta.Save();
    }

    // A level with its briefing closed; unless waves are wanted, spawning is held back and the
    // first two enemies are removed, so that a test places its own.
    protected static SiegeManager Level(int mission = 1, bool waves = false)
    {
        StartGame(mission);
        Load("ActionPhase");
        SiegeManager siege = Scenes.siege;
        siege.CloseBriefingPanel();
        if (!waves)
        {
            siege.timeStampEnemySpawn1 = siege.timeStampEnemySpawn2 = siege.timeStampDifficultyIncrease = 1e9f;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
            Engine.Frame();
        }
        return siege;
    }

    // An enemy of the given type that walks from (x, y) to the centre, as SiegeManager spawns it.
    protected static Warrior Enemy(int type, float x, float y, float health = 10f)
    {
        GameObject enemy = Object.Instantiate(Scenes.siege.warriors[type], new Vector3(x, y, 0f), Quaternion.identity);
        Warrior warrior = enemy.GetComponent<Warrior>();
        warrior.enemyMaxHealth = health;
        warrior.SetTargetDirection(Mathf.Atan2(x, y) * Mathf.Rad2Deg, x, y);
        return warrior;
    }

    protected static List<GameObject> Named(string name) => Engine.live.FindAll(g => g.name == name);

    // The texts shown on the canvas that damage, XP, resources and speech are printed on.
    protected static List<string> CanvasTexts()
    {
        var texts = new List<string>();
        Transform canvas = GameObject.FindWithTag("DamageCanvas").transform;
        for (int i = 0; i < canvas.children.Count; i++) texts.Add(canvas.GetChild(i).GetComponent<UnityEngine.UI.Text>().text);
        return texts;
    }

    protected static void Tap(float x = 0f, float y = 0f) => Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
}

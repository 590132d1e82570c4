using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    // Number of spawn points in this level
    [Tooltip("Number of active spawn points")]
    [Range(1, 9)]
    public int activeSpawns;

    [Space(10)]
    [Header("References")]
    public RecipeController rc;
    private Recipes currRecipe;
    public Inventory inven;
    public string target;


    [Header("Spawn Points Stuff")]
    [Tooltip("Spawn points in level")]
    public List<GameObject> spawnPoints = new List<GameObject>();    // Spawn points in level

    [Space(10)]
    [Header("Enemies")]
    public List<GameObject> enemyList = new List<GameObject>();

    private List<GameObject> toSpawn = new List<GameObject>();

    public List<GameObject> activePoints = new List<GameObject>();   // Active spawn points
    int rand;

    // Start is called before the first frame update
    void Start()
    {
        currRecipe = rc.playerRecipe;     // Get Player's recipe
        SetTarget();        // Set target ingredient
        RandomizeSpawns();  // Randomize spawn points
    }

    // Reports which ingredient we're looking for
    private void SetTarget()
    {
        print(target);
    }

    // Chooses random points from list of spawn points
    private void RandomizeSpawns()
    {
        int numSpawns = 0;
        // Retries until activeSpawns distinct points are chosen. spawnPoints must hold at least
        // that many distinct objects, or this loop never ends.
        while (numSpawns < activeSpawns)
        {
            // The int overload excludes the upper bound, so every index is valid.
            rand = Random.Range(0, spawnPoints.Count);
            // Rejects points already chosen, so each point appears only once.
            if (activePoints.IndexOf(spawnPoints[rand]) < 0) {
                activePoints.Add(spawnPoints[rand]);
                numSpawns++;
            }
        }
    }

    // Collects the enemy types matching the target ingredient
    private void SpawnEnemies()
    {
        // Chooses an enemy type and adds to a list
        foreach (GameObject e in enemyList)
        {
            // This is a substring match on the prefab name, so "Egg" also matches "EggBoss".
            if (e.name.Contains(target))
            {
                // toSpawn is never cleared, so each call appends the matches again.
                toSpawn.Add(e);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/*
 * Spawns enemyToLoad at start and registers itself as that enemy's oriPoint. After ClearEnemy, it
 * waits spawnTime seconds per try and respawns only when a random roll from 1 to 9 is at least
 * level. For example, level 7 succeeds 3 times in 9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{

    public GameObject enemyToLoad;
    public float spawnTime;
    public int level;
    GameObject currEnemy;
    // Start is called before the first frame update
    void Start()
    {
        SpawnEnemy();
    }

    void SpawnEnemy()
    {
        currEnemy = Instantiate(enemyToLoad, transform.position, transform.rotation);
        currEnemy.GetComponent<EnemyBehaviour2>().oriPoint = this;
    }

    public void ClearEnemy()
    {
        // Guard so that repeated calls after clearing do not start a second retry loop.
        if (currEnemy != null)
        {
            currEnemy = null;
            StartCoroutine(SpawnChance());
        }
    }

    private IEnumerator SpawnChance()
    {
        while (currEnemy == null)
        {
            yield return new WaitForSeconds(spawnTime);
            int chance = Random.Range(1, 10);
            if (chance >= level)
            {
                SpawnEnemy();
            }
        }
    }
}

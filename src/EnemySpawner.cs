using UnityEngine;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour {

    public List<GameObject> enemies;
	// Use this for initialization
	void Start () {
        // Only the first three list entries can be chosen. The upper bound of 3 is exclusive, so
        // the list needs at least 3 items.
        Instantiate(enemies[Random.Range(0, 3)], transform.position, Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Instantiates the player at this transform once; Update re-spawns whenever spawn is set true
/// again.
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
    public bool spawn;
    public GameObject player;
    // Start is called before the first frame update
    void Awake()
    {
        SpawnPlayer();
    }

    void SpawnPlayer()
    {
        if (spawn)
        {
            Instantiate(player, transform.position, transform.rotation);
            spawn = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        SpawnPlayer();
    }
}

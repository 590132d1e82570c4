/*
 * A background tile that moves against the player's horizontal velocity in FixedUpdate. In Update,
 * once the player's x is between a quarter and a half width from its centre on one side, it clones
 * itself one width to that side. Each side is cloned at most once, and the clone is flagged as
 * already having a neighbour back toward this tile.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    private Rigidbody2D target;

    public float scrollSpeed;
    private float startPos;
    GameObject toDuplicate;
    public bool duplicatedLeft;
    public bool duplicatedRight;
    // Start is called before the first frame update
    void Start()
    {
        target = FindObjectOfType<PlayerBehaviour>().GetComponent<Rigidbody2D>();
        startPos = transform.position.x;
        toDuplicate = this.gameObject;

    }

    float GetWidth()
    {
        // Uses the world-space width of the first SpriteRenderer found on this object or its
        // children, so scale is included.
        return GetComponentInChildren<SpriteRenderer>().bounds.size.x;
    }

    void Movement()
    {
        float playerSpeed = target.velocity.x;
        // Offset scales with player speed. With scrollSpeed 0.1 and velocity 5, the tile moves 0.5
        // units per second.
        transform.Translate(new Vector3(-scrollSpeed * playerSpeed, 0, 0) * Time.deltaTime);
    }

    /// <summary>
    /// Example: width 20 at x 0 gives spawner margins ±5 and destroyer margins ±10. With the player
    /// at x 7, a clone is made at x 20 and marked duplicatedLeft, so it never clones back over this
    /// tile.
    /// </summary>
    void SpawnMap()
    {
        // Inner band at a quarter width.
        float rightSpawnerMargin = transform.position.x + 0.25f * GetWidth();
        float leftSpawnerMargin = transform.position.x - 0.25f * GetWidth();

        float rightDestroyerMargin = transform.position.x + 0.5f * GetWidth();
        float leftDestroyerMargin = transform.position.x - 0.5f * GetWidth();

        Vector3 spawnDuplicate = new Vector3(transform.position.x + GetWidth(), transform.position.y, 0);
        Vector3 spawnDuplicateBack = new Vector3(transform.position.x - GetWidth(), transform.position.y, 0);

        if (target.position.x < rightDestroyerMargin)
        {
            if (target.position.x > rightSpawnerMargin)
            {
                if (duplicatedRight == false)
                {
                    GameObject newPlatform = Instantiate(toDuplicate, spawnDuplicate, Quaternion.identity);
                    duplicatedRight = true;
                    newPlatform.GetComponent<ScrollingBackground>().duplicatedLeft = true;
                }


            }
        }

        if (target.position.x > leftDestroyerMargin)
        {
            if (target.position.x < leftSpawnerMargin)
            {
                if (duplicatedLeft == false)
                {
                    GameObject newPlatform2 = Instantiate(toDuplicate, spawnDuplicateBack, Quaternion.identity);
                    duplicatedLeft = true;
                    newPlatform2.GetComponent<ScrollingBackground>().duplicatedRight = true;
                }
            }
        }
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        Movement();
    }

    private void Update()
    {
        SpawnMap();
    }
}

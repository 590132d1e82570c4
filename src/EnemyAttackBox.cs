using UnityEngine;

public class EnemyAttackBox : MonoBehaviour
{
    SpriteRenderer sr;
    Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Sets world x to exactly ±1 each frame and keeps the y and z taken at Start.
        if (sr.flipX == true)
        {
            pos.x = 1;
            transform.position = pos;

        }
        else
        {
            pos.x = -1;
            transform.position = pos;

        }
    }
}

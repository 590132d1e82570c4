using UnityEngine;

public class EnemyAttackBox : MonoBehaviour
{
    SpriteRenderer sr;
    Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        pos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Sets local x to exactly ±1 each frame, beside its enemy, and keeps the y and z taken at
        // Start.
        if (sr.flipX == true)
        {
            pos.x = 1;
            transform.localPosition = pos;

        }
        else
        {
            pos.x = -1;
            transform.localPosition = pos;

        }
    }
}

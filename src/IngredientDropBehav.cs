/*
 * Destroys its object timeOut seconds after Start and freezes its Rigidbody2D while it touches a
 * trigger tagged Ground, so it stops where it lands.
 */
using UnityEngine;

public class IngredientDropBehav : MonoBehaviour {

    Rigidbody2D rb2d;

    public float timeOut;

    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();

        Destroy(gameObject, timeOut);
    }

    void OnTriggerEnter2D (Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    /// <summary>
    /// Repeats the freeze for as long as contact lasts.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }
}

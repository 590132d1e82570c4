using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileBehaviour : MonoBehaviour {
    private Rigidbody2D rb2d;
    float force;

    public bool right;
    private SpriteRenderer sr;

    public GameObject riceParticle;
    private GameObject particleCreated;
    private GameObject player;

    // Use this for initialization
    void Start()
    {

        rb2d = GetComponent<Rigidbody2D>();
        force = 5f;
        sr = GetComponent<SpriteRenderer>();
        // One particle is created per projectile and destroyed when the projectile's 3 seconds
        // are up.
        particleCreated = Instantiate(riceParticle, transform.position, Quaternion.identity);
        particleCreated.SetActive(false);
        Destroy(particleCreated, 3f);

        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        //inverts the projectiles velocity to determine if it is shooting right or left
        if (!right)
        {
            // force begins at 5, so a projectile facing left is flipped to -5 here.
            force = -5;
        }

        sr.flipX = right;
        rb2d.velocity = transform.right * force;
        // This is called every frame, but the first 3-second Destroy still removes the projectile.
        Destroy(gameObject, 3f);
    }

    IEnumerator ParticleEffect()
    {
        particleCreated.SetActive(true);
        particleCreated.transform.position = player.transform.position;

        yield return new WaitForSeconds(0.1f);

        particleCreated.SetActive(false);
        yield return 0;
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        //if the projectile hits player, it will be moved back, and removed
        if ((coll.gameObject.tag == "Player"))
        {
            Transform player = coll.gameObject.transform;
            Rigidbody2D playerRb2d = coll.gameObject.GetComponent<Rigidbody2D>();
            // The player is pushed away from the projectile with 300 force units. If both X
            // positions are equal, there is no push, but the projectile is still destroyed.
            if (player.position.x > transform.position.x)
            {
                playerRb2d.AddForce(Vector2.right * 300);
            }
            else if (player.position.x < transform.position.x)
            {
                playerRb2d.AddForce(Vector2.left * 300);
            }
            Destroy(gameObject);
        }
    }
}

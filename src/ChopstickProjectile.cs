using UnityEngine;

public class ChopstickProjectile : MonoBehaviour
{
    private Rigidbody2D rb2d;
    private PlayerBehaviour pb;
    private SpriteRenderer sr;
    bool ChopstickLeft;
    public float speed = 7;
    AudioLibrary audio; 

    // Start is called before the first frame update
    void Start()
    {
        // Get player components
        rb2d = GetComponent<Rigidbody2D>();
        pb = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
        // Direction is taken once at spawn, so turning the player afterwards doesn't change the
        // flight.
        ChopstickLeft = pb.facingLeft;
        sr = GetComponent<SpriteRenderer>();

        audio = FindObjectOfType<AudioLibrary>().GetComponent<AudioLibrary>();
    }

    // Update is called once per frame
    void Update()
    {
        // if the players sprite is facing left, then flip the chopstick sprite
        if (ChopstickLeft == true)
        {
            sr.flipX = true;
            // The sign of speed sets the travel direction. Negative moves left along x.
            speed = -15;
        }
        else
        {
            sr.flipX = false;
            speed = 15;
        }

        // AudioLibrary throttles this call, so calling it every frame gives a repeating flight
        // sound.
        pb.lib.GetLoopedAudio(pb.lib.PlayerAudio, "Chopsticks", gameObject.transform);  //Right Chopstick Flying Audio Play

        // chopstick moves left/right
        rb2d.velocity = Vector2.right * speed;

        // chopstick destroys itself
        Destroy(gameObject, 0.8f);

    }
    // when chopsticks collides with enemy
    void OnTriggerEnter2D(Collider2D coll)
    {
        // Chopstick is destroyed
        if (coll.gameObject.tag.Contains("Enemy"))
        {
            // Any tag containing "Enemy", including "PigEnemy", removes the chopstick. Destroy
            // takes effect at frame end, so the code below still runs.
            Destroy(gameObject);
            audio.GetAudio(audio.PlayerAudio, "Death", coll.transform);     //Enemy Death Audio

        }

        // if chopsticks collide with an enemy
        if (coll.gameObject.tag == "PigEnemy")
        {
            // if the enemy is a pig, then camera needs to shake, and pig health is reduced by 1
            CameraBehaviour camBehav = Camera.main.GetComponent<CameraBehaviour>();
            // Any object tagged PigEnemy needs a PigEnemy22 component, or the decrement below
            // fails on null.
            PigEnemy22 pigenemy = coll.GetComponent<PigEnemy22>();
            pigenemy.pigHealth--;
            camBehav.ShakeCamera(0.3f, 0.3f);
            pigenemy.pigGotHit = true;
        }


    }
}

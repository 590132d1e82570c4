/*
 * Runs the player character. Awake publishes the instance in the static pb. Start caches
 * components and finds the tagged audio library, and in scene "Final" sets the respawn point to
 * KitchenCP. Each frame Update pushes state flags to the Animator and runs down the hit lockout.
 * While the static playerMovement is true and the player is not hit, it then runs movement,
 * walking audio, the ground check, hover, collider toggling and sitting, in that order. Collision
 * and trigger callbacks handle hazards and knockback, riding platforms by parenting, checkpoints,
 * per-zone camera bounds and passing pickups to Inventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerBehaviour : MonoBehaviour
{
    //script will be referenced by the attack script
    public static PlayerBehaviour pb;
    /// <summary>
    /// Shared gate: Update here and PlayerCombat.Update both skip their per-frame work while this
    /// is false. Start sets it to true.
    /// </summary>
    public static bool playerMovement;
    [Header("Speed variables")]
    public float speed = 10;
    public float maxSpeed = 3;
    private Rigidbody2D rb2d;
    private bool gliding;

    [Header("Jump variables")]
    [Range(1, 30)]
    public float jumpForce = 3;

    [Space(10)]
    public float fallSpeedMultiplier = 2.5f;
    private float force = 150f;
    /// <summary>
    /// Written by CheckGround every frame and read by DustTrail, Hover, Sit and DisableCollider.
    /// </summary>
    public bool onGround;
    private CircleCollider2D circleCollider;
    /// <summary>
    /// Cached once in Start and used only to place the ground ray. Later changes to the collider's
    /// radius do not move the ray.
    /// </summary>
    private float colliderRadius;

    private Animator anim;
    public bool facingLeft;
    private bool sitDown;
    private bool standUp;
    private bool playerHit;
    private SpriteRenderer sr;

    [Header("Recipe stuff")]
    public GameObject recipePanel;
    public Image ing1;
    public Image ing2;
    public Text ingNo1;
    public Text ingNo2;
    public Text finalName;
    [Space(10)]
    public RecipeController rc;

    [HideInInspector]
    public int riceHeld;
    [HideInInspector]
    public int noodlesHeld;
    [HideInInspector]
    public int chickenHeld;
    [HideInInspector]
    public int porkHeld;

    [Space(10)]
    public Inventory inv;

    [Space(10)]
    public AudioLibrary lib;
    bool isWalking;

    // Start is called before the first frame update
    void Awake()
    {
        // Static handle to the most recently awakened player, so other scripts can reach it
        // without a lookup.
        pb=this;
    }
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>();
        colliderRadius = circleCollider.radius;
        anim = GetComponent<Animator>();
        onGround = true;
        standUp = true;
        gliding = false;
        playerMovement = true;
        sr = GetComponent<SpriteRenderer>();
        // Used only in OnTriggerEnter2D, to swap the camera's min and max bounds when a zone
        // trigger is entered.
        cB = FindObjectOfType<CameraBehaviour>();

        // Only this scene gets a respawn point at start. In any other scene currSpawn stays unset
        // until a Checkpoint trigger is entered.
        if (SceneManager.GetActiveScene().name == "Final")
        {
            //Will spawn player at the checkpoint before the boss room, which is the kitchen
            currSpawn = GameObject.Find("KitchenCP").GetComponent<Transform>();
        }

        //Obtaining the audio library for sound management
        GameObject libraryObj = GameObject.FindWithTag("AudioLibrary");
        // Replaces whatever AudioLibrary was assigned in the inspector with the one on the
        // AudioLibrary-tagged object.
        lib = libraryObj.GetComponent<AudioLibrary>();

        playerIdle = true;
    }

    // Update is called once per frame
    void Update()
    {
        // These Animator bools reflect the flags left by the previous frame, because the logic
        // below updates them afterwards.
        anim.SetBool("playerIdle", playerIdle);
        anim.SetBool("playerHit", playerHit);
        anim.SetBool("playerHover", playerHover);
        anim.SetBool("isJumping", isJumping);

        //Lock movement while get hit
        if (playerHit)
        {
            playerIdle = false;
            isJumping = false;
            // Hit lockout: gotHitTimer accumulates frame time and clears playerHit at 1.5 s. At 60
            // fps that is 90 frames with no movement, jumping or sitting.
            gotHitTimer += Time.deltaTime;
            if (gotHitTimer >= 1.5f || playerHit == false)
            {
                playerHit = false;
                gotHitTimer = 0;
            }
        }

        // Hover and DisableCollider read the onGround value that CheckGround has just written.
        // playerIdle is forced true each frame so that Hover can clear it while hovering.
        if (playerMovement && !playerHit)
        {
            //Call all the stuff under this region
            PlayerMovement();
            PlayAudio();
            CheckGround();
            playerIdle = true;
            Hover();
            DisableCollider();
            Sit();
        }
    }

    void Flip()
    {
        // Negating the x scale mirrors the sprite together with every child, and facingLeft
        // records which way it now points.
        facingLeft = !facingLeft;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    //Plays audio for walking
    void PlayAudio()
    {
        if (isWalking == true)
        {
            // Asks the library for looped walk audio on every frame that isWalking is true.
            lib.GetLoopedAudio(lib.PlayerAudio, "Walk", this.gameObject.transform);
        }
    }

    void PlayerMovement()
    {
        float moveX = Input.GetAxis("Horizontal");
        anim.SetFloat("horiMove", moveX);
        if (moveX != 0)
        {
            isWalking = true;
            // Only the signed x velocity is compared here, so leftward velocities always pass. The
            // magnitude clamp below then caps both directions.
            if (rb2d.velocity.x < maxSpeed) //Is Less than max speed
            {
                rb2d.AddForce(new Vector2(moveX * speed, 0), ForceMode2D.Impulse);
            }

            if (Mathf.Abs(rb2d.velocity.x) > maxSpeed) //Exceeds max speed
            {
                // Keeps the sign and caps the size: an x velocity of -4.2 with maxSpeed 3 becomes
                // -3.
                rb2d.velocity = new Vector2(Mathf.Sign(rb2d.velocity.x) * maxSpeed, rb2d.velocity.y);
            }

            // Flips only when the input direction disagrees with the facing, so holding one
            // direction flips once.
            if (moveX > 0 && facingLeft == true || moveX < 0 && facingLeft == false)
            {
                Flip();
            }
        }
        else
        {
            //Stop running when not pressing movement
            rb2d.velocity = new Vector2(rb2d.velocity.x * 0.95f, rb2d.velocity.y);
            // The x velocity above shrinks by 5% per frame: 4 falls to about 1.95 after 14 frames.
            // Clearing isWalking stops the walk audio requests.
            isWalking = false;
        }

        // While falling, extra downward velocity is added each frame. With the default gravity of
        // -9.81, a multiplier of 2.5 and 60 fps, that is about -0.41 per frame.
        if (rb2d.velocity.y < 0)
        {
            rb2d.velocity += Vector2.up * Physics.gravity.y * fallSpeedMultiplier * Time.deltaTime;
        }
    }

    void CheckGround()
    {
        anim.SetBool("onGround", onGround);
        // While rising after a jump, the ray test is skipped and onGround is held false. Once y
        // velocity is zero or below, isJumping clears and ground testing resumes.
        if (isJumping == true)
        {
            if (rb2d.velocity.y > 0)
            {
                onGround = false;
                return;
            }
            else
            {
                isJumping = false;
            }
        }

        // The ray starts 0.78 below the bottom of the collider and is 0.1 long. onGround is
        // cleared first, so it stays true only while the ray finds ground.
        onGround = false;
        RaycastHit2D[] results = Physics2D.RaycastAll(new Vector3(transform.position.x, (transform.position.y - colliderRadius - 0.78f), 0), Vector3.down, 0.1f);

        // Any hit tagged Ground or Platform counts as ground. Every other collider in the ray is
        // ignored.
        for (int i = 0; i < results.Length; i++)
        {
            if (results[i].collider.gameObject.tag == "Ground" ||
                results[i].collider.gameObject.tag == "Platform")
            {
                onGround = true;
                break;
            }
        }
        // The jump replaces the whole velocity with straight up times jumpForce, so horizontal
        // speed drops to 0. With jumpForce 3 the velocity becomes (0, 3).
        if (onGround && Input.GetAxis("Jump") > 0)
        {

            lib.GetAudio(lib.PlayerAudio, "Jump", this.gameObject.transform);

            rb2d.velocity = Vector3.up * jumpForce;
            // Makes CheckGround skip the ray on the following frames, which stops the player being
            // re-grounded before leaving the floor.
            isJumping = true;
        }
    }

    void Sit()
    {
        // Down arrow or joystick button 3 sits only when grounded and not already sitting.
        // FreezeAll stops the body completely while the recipe panel shows.
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Joystick1Button3))
        {
            if (sitDown == false && onGround)
            {
                anim.Play("Player_SitIdle");
                sitDown = true;
                rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
                //Turn on the recipe ui
                recipePanel.SetActive(true);
                ShowRecipe();
            }
        }

        // Up arrow stands at any time. The joystick stands only on release of button 3 while
        // sitting, so on a pad sitting lasts only while the button is held.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            sitDown = false;
            rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            //Turn off the recipe ui
            recipePanel.SetActive(false);
        }
        else if (sitDown == true && Input.GetKeyUp(KeyCode.Joystick1Button3))
        {
            sitDown = false;
            rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            //Turn off the recipe ui
            recipePanel.SetActive(false);
        }


        anim.SetBool("playerSit", sitDown);
    }

    public bool playerHover;
    protected float gotHitTimer;

    public GameObject projectile;
    public GameObject playerGotHitEffect;
    public GameObject playerStunEffect;
    public GameObject riceParticle;

    private bool isJumping;
    /// <summary>
    /// While airborne, holding Jump and falling, and not hit, the fall speed is pinned at -1 each
    /// frame. playerHover is also read by PlayerCombat to block attacks and throws.
    /// </summary>
    void Hover()
    {
        if (onGround == false && Input.GetAxisRaw("Jump") > 0)
        {
            if (rb2d.velocity.y < 0 && !playerHit)
            {
                lib.GetLoopedAudio(lib.PlayerAudio, "Hover", this.gameObject.transform);
                playerHover = true;
                playerIdle = false;
                rb2d.velocity = new Vector2(rb2d.velocity.x, -1);
                return;
            }
        }
        // Reached on every frame the hover conditions fail, so hovering ends as soon as Jump is
        // released or the player lands.
        playerHover = false;
    }

    private float stayInWindTimer;
    private bool hitOnce;
    bool playerIdle;
    private CameraBehaviour cB;
    [HideInInspector]
    public Transform currSpawn;

    /// <summary>
    /// While airborne the collider is a trigger, so the player passes through solid colliders.
    /// OnTriggerEnter2D with Ground restores it, as does landing.
    /// </summary>
    void DisableCollider()
    {
        if (onGround == false)
        {
            circleCollider.isTrigger = true;
        }
        else
        {
            circleCollider.isTrigger = false;
        }
    }

    /// <summary>
    /// Fills two slots. Each ingredient goes to the first slot that is empty or already shows its
    /// sprite, otherwise to the second on the same terms. Sprites persist between showings, so
    /// slots keep their ingredient. A third ingredient with a different sprite is not shown, and
    /// names outside the four cases leave the count text unchanged.
    /// </summary>
    void ShowRecipe()
    {
        finalName.text = rc.playerRecipe.name;

        foreach (Ingredients newIng in rc.playerRecipe.IngredientsList)
        {
            if (ing1.sprite == null || ing1.sprite == newIng.sprite)
            {
                ing1.sprite = newIng.sprite;

                switch (newIng.name)
                {
                    case "Chicken":
                        ingNo1.text = inv.chickenHeld + " / " + rc.chickenNeeded;
                        break;
                    case "Pork":
                        ingNo1.text = inv.porkHeld + " / " + rc.porkNeeded;
                        break;
                    case "Rice":
                        ingNo1.text = inv.riceHeld + " / " + rc.riceNeeded;
                        break;
                    case "Noodles":
                        ingNo1.text = inv.noodlesHeld + " / " + rc.noodlesNeeded;
                        break;
                }
            }
            else if (ing2.sprite == null || ing2.sprite == newIng.sprite)
            {
                ing2.sprite = newIng.sprite;

                switch (newIng.name)
                {
                    case "Chicken":
                        ingNo2.text = inv.chickenHeld + " / " + rc.chickenNeeded;
                        break;
                    case "Pork":
                        ingNo2.text = inv.porkHeld + " / " + rc.porkNeeded;
                        break;
                    case "Rice":
                        ingNo2.text = inv.riceHeld + " / " + rc.riceNeeded;
                        break;
                    case "Noodles":
                        ingNo2.text = inv.noodlesHeld + " / " + rc.noodlesNeeded;
                        break;
                }
            }
        }

       
    }

    /// <summary>
    /// Shows the stun effect for one second. It is started by name from OnTriggerEnter2D on every
    /// enemy hit.
    /// </summary>
    IEnumerator BoruStunPsys()
    {
        playerStunEffect.SetActive(true);
        yield return new WaitForSeconds(1);
        playerStunEffect.SetActive(false);
        yield return 0;
    }

    IEnumerator BoruHitPsys()
    {
        playerGotHitEffect.SetActive(true);
        yield return new WaitForSeconds(1);
        playerGotHitEffect.SetActive(false);
        yield return 0;

    }

    /// <summary>
    /// Thorn contact, if not already hit, plays the hit sound, starts the 1.5 s lockout and moves
    /// the player to currSpawn.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Thorn")
        {
            if (!playerHit)
            {
                lib.GetAudio(lib.PlayerAudio, "Got_Hit", this.gameObject.transform);
                playerHit = true;
                playerIdle = false;
                transform.position = currSpawn.position;
            }
        }

        // Solid contact with any object whose tag contains "Ingredient" destroys it. The counting
        // happens in OnTriggerEnter2D through Inventory.
        if (coll.gameObject.tag.Contains("Ingredient"))
        {
            Destroy(coll.gameObject);
        }
        if (coll.gameObject.tag == "Platform")
        {
            // Parenting to the platform makes the player move with it. OnCollisionExit2D and
            // OnTriggerExit2D undo it.
            transform.parent = coll.transform;
        }
    }
    private void OnCollisionExit2D(Collision2D coll)
    {

        if (coll.gameObject.tag.Contains("Enemy"))
        {
        }
        else if (coll.gameObject.tag == "Platform")
        {
            transform.parent = null;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Every trigger is passed to Inventory first, whatever its tag.
        inv.IncreaseIngredient(collision);
        if (collision.gameObject.tag == "Platform")
        {
            transform.parent = collision.gameObject.transform;
        }
        // Entering a Ground trigger turns the collider solid again, so the player lands instead of
        // falling through.
        if (collision.gameObject.tag == "Ground")
        {
            circleCollider.isTrigger = false;
        }
        // The effects and the 7-unit push away from the attacker run on every entry. The sound and
        // the lockout start only when the player is not already hit. When both x positions are
        // equal there is no push.
        if (collision.gameObject.tag.Contains("EnemyAttackBox") || collision.gameObject.tag == "RiceProjectile")
        {
            StartCoroutine("BoruStunPsys");
            StartCoroutine("BoruHitPsys");

            if (!playerHit)
            {
                lib.GetAudio(lib.PlayerAudio, "Got_Hit", this.gameObject.transform);
                playerHit = true;
                playerHover = false;
            }

            float direction = collision.gameObject.transform.position.x;
            if (direction > transform.position.x)
            {
                rb2d.AddForce(Vector2.left * 7, ForceMode2D.Impulse);
            }
            else if (direction < transform.position.x)
            {
                rb2d.AddForce(Vector2.right * 7, ForceMode2D.Impulse);
            }
        }
        // Wind pushes away from the parent's x and only once, since hitOnce blocks further pushes
        // until OnTriggerStay2D re-arms it.
        if (collision.gameObject.name == "WindEnemyAttack")
        {
            lib.GetAudio(lib.PlayerAudio, "Got_Hit", this.gameObject.transform);
            StartCoroutine("BoruStunPsys");
            StartCoroutine("BoruHitPsys");

            float direction = collision.transform.parent.position.x;
            playerHover = false;

            if (direction > transform.position.x && !hitOnce)
            {
                rb2d.AddForce(Vector2.left * 7, ForceMode2D.Impulse);
                hitOnce = true;
            }
            else if (direction < transform.position.x && !hitOnce)
            {
                rb2d.AddForce(Vector2.right * 7, ForceMode2D.Impulse);
                hitOnce = true;
            }
        }

        // Each zone trigger points the camera's bounds at that zone's named Min and Max objects,
        // found by name on entry.
        if (collision.gameObject.name == "Z1 Trigger")
        {
            cB.minPos = GameObject.Find("Z1 Min").transform;
            cB.maxPos = GameObject.Find("Z1 Max").transform;
        }
        else if (collision.gameObject.name == "Z2 Trigger")
        {
            cB.minPos = GameObject.Find("Z2 Min").transform;
            cB.maxPos = GameObject.Find("Z2 Max").transform;
        }
        else if (collision.gameObject.name == "Z4 Trigger")
        {
            cB.minPos = GameObject.Find("Z4 Min").transform;
            cB.maxPos = GameObject.Find("Z4 Max").transform;
        }
        else if (collision.gameObject.name == "Kitchen Trigger")
        {
            cB.minPos = GameObject.Find("Kitchen Min").transform;
            cB.maxPos = GameObject.Find("Kitchen Max").transform;
        }

        // The last checkpoint entered becomes the respawn point used by Thorn contact.
        if (collision.gameObject.tag == "Checkpoint")
        {
            currSpawn = collision.gameObject.transform;
        }

        // Same respawn as the collision path but with no hit sound.
        if (collision.gameObject.tag == "Thorn")
        {
            if (!playerHit)
            {
                playerHit = true;
                playerIdle = false;
                transform.position = currSpawn.position;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag.Contains("EnemyAttackBox"))
        {
            float direction = coll.transform.parent.position.x;
            if (direction > transform.position.x)
            {
            }
            else if (direction < transform.position.x)
            {
            }
        }

        // stayInWindTimer is never reset on exit, so time inside the wind adds up across visits.
        // Each time it passes 1 s it restarts the hit lockout and re-arms the wind push.
        if (coll.gameObject.name == "WindEnemyAttack")
        {
            stayInWindTimer += Time.deltaTime;

            if (stayInWindTimer > 1)
            {
                stayInWindTimer = 0;
                playerHit = true;
                hitOnce = false;
                playerHover = false;

            }
        }
    }

    /// <summary>
    /// Leaving a Platform trigger unparents the player, matching the parenting in OnTriggerEnter2D.
    /// </summary>
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Platform")
        {
            transform.parent = null;
        }
    }

}

using UnityEngine;
using System.Collections;


/// <summary>
/// Shared enemy state machine. Update starts one state coroutine per frame, and each may change
/// eState for later frames. Nothing runs until the enemy first touches an object tagged Ground.
/// </summary>
public class BaseEnemyBehaviour : MonoBehaviour
{
    // Declarations //
    protected Rigidbody2D rb2d;
    protected SpriteRenderer sr;

    public GameObject player;

    protected bool hit;

    protected bool canWalk;
    private bool foundGround;

    protected int distance = 6;

    protected int health;
    public int Health { get { return health; } set { health = value; } }

    protected int walkSpeed;

    // Chase Speeds
    protected float chaseSpeed;

    /// <summary>
    /// Sprite bounds are in local units, so the transform's scale is not included.
    /// </summary>
    protected float widthOfEnemy;
    protected float heightOfEnemy;

    // For sight range
    protected float attackRange;
    protected float sightRange;


    public GameObject drop;

    public GameObject explosion;

    protected Direction dir;
    protected EnemyState eState;

    protected int randomTime;

    protected Animator anim;
    protected string animationStatus;

    public LayerMask hitLayerOnly;
    public LayerMask groundLayer;

    protected bool recoilFinish;

    private bool initialHitGround;
    private CameraBehaviour camBehav;

    protected virtual void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();

        // Height and width of Enemy
        widthOfEnemy = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        heightOfEnemy = GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        sr = GetComponent<SpriteRenderer>();

        foundGround = false;
        recoilFinish = true;

        camBehav = Camera.main.GetComponent<CameraBehaviour>();
        // Stays false until the first Ground contact, which keeps Update from running states while
        // the enemy is falling in.
        initialHitGround = false;
    }

    /// <summary>
    /// Speed is walkSpeed times the vector's length, so chaseSpeed multiplies walkSpeed. With
    /// walkSpeed 2 and chaseSpeed 2.5, the chase runs at 5 units/s. Vertical velocity is
    /// overwritten too.
    /// </summary>
    protected void Movement(Vector2 moveDir)
    {
        rb2d.velocity = moveDir * walkSpeed;
    }

    /// <summary>
    /// Casts down from just past the leading edge and reverses dir when no ground is found. The
    /// origin is a quarter width plus 0.1 ahead, so a width of 2 gives 0.6. The ray is one sprite
    /// height long.
    /// </summary>
    protected void CheckEdge(Vector3 dirCheck)
    {
        Vector3 pos = transform.position;
        dirCheck.z = 0;

        // To make enemy face left and right as they patrol and chase, depending which way they are moving
        pos += dirCheck * ((widthOfEnemy / 4) + 0.1f);
        RaycastHit2D checkEdge = Physics2D.Raycast(pos, Vector2.down, heightOfEnemy, groundLayer);

        // if there is no other ground, change direction
        if (!checkEdge)
        {
            switch (dir)
            {
                case Direction.LEFT:
                    dir = Direction.RIGHT;
                    break;
                case Direction.RIGHT:
                    dir = Direction.LEFT;
                    break;
            }
        }
    }

    /// <summary>
    /// StopAllCoroutines also ends every state coroutine on this behaviour.
    /// </summary>
    protected IEnumerator attackRecoil(float timer)
    {
        yield return new WaitForSeconds(timer);
        StopAllCoroutines();
        recoilFinish = true;
        yield return 0;
    }

    // Behaviour of each state that the enemies carry out

    // Chasing State
    IEnumerator ChasingState()
    {
        // get the players position AND move towards it
        Vector2 movementdir = player.transform.position - transform.position; // player position relative to enemy
        
        // Horizontal only. The y difference is dropped so the enemy doesn't steer up or down.
        movementdir.y = 0;

        Movement(movementdir.normalized * chaseSpeed);

        // check if raycast hits, if hit player then attack
        Vector3 direction = transform.localScale;
        direction.z = 0;
        direction.y = 0;
        // flipX false means facing left, because Update sets flipX true when moving right.
        if (sr.flipX == false)
        {
            direction.x = -1;
        }
        else
        {
            direction.x = 1;
        }

        Vector3 pos = transform.position;    // position of cube
        pos.z = 0;

        RaycastHit2D checkGround = Physics2D.Raycast(transform.position + (widthOfEnemy / 4 + 0.1f) * direction, Vector2.down, heightOfEnemy, groundLayer);

        if (checkGround)
        {
            foundGround = true;
        }
        RaycastHit2D hit = Physics2D.Raycast(pos, direction.normalized, sightRange, hitLayerOnly);

        // Retries once from a lowered origin when the first ray sees nothing.
        if (!hit)
        {
            pos.y -= heightOfEnemy / 4;
            hit = Physics2D.Raycast(pos, direction.normalized, sightRange, hitLayerOnly);
            Debug.DrawRay(pos, direction.normalized, Color.blue);
        }

        // No ground ahead drops the enemy to Idle. foundGround is cleared at the end, so ground
        // must be found again every step.
        if (!checkGround || !foundGround)
        {
            eState = EnemyState.Idle;
        }

        // A Player within attackRange switches to Attacking. Any other sighting keeps chasing, and
        // no sighting returns to Patrolling.
        if (hit && foundGround)
        {
            if (hit.collider.gameObject.tag == "Player" && Vector2.Distance(transform.position, hit.collider.gameObject.transform.position) < attackRange)
            {
                eState = EnemyState.Attacking;
            }

        }
        else if (foundGround)
            eState = EnemyState.Patrolling;

        foundGround = false;

        yield return 0;

    }

    // Patrolling State
    IEnumerator PatrollingState()
    {
        // Moves and checks the edge once, then waits randomTime seconds before switching to Idle.
        // A new coroutine starts each frame, so these waits overlap.
        Patrol();   // enemy walks left or right

        switch (dir)
        {
            case Direction.LEFT:
                //  Physics2D.Raycast(originPosition, rayDirection, sightRange(length), check what you want to hit)
                Vector2 rayPos = transform.position;
                RaycastHit2D hit = Physics2D.Raycast(rayPos, new Vector2(-1, 0), sightRange, hitLayerOnly);
                // A sighting counts only with ground directly below. The second ray, a third of
                // the height lower, catches shorter targets.
                RaycastHit2D ground = Physics2D.Raycast(rayPos, Vector2.down, heightOfEnemy, groundLayer);

                // if it does not hit, lower the position so the ray goes a bit lower
                if (!hit)
                {
                    rayPos.y -= heightOfEnemy / 3;
                    hit = Physics2D.Raycast(rayPos, new Vector2(-1, 0), sightRange, hitLayerOnly);
                }
                if (hit && ground)
                {
                    eState = EnemyState.Chasing;
                    // Cancels the pending patrol waits so their later switch to Idle can't
                    // override Chasing.
                    StopAllCoroutines();
                    yield return 0;
                }
                break;

            case Direction.RIGHT:
                rayPos = transform.position;
                hit = Physics2D.Raycast(rayPos, new Vector2(1, 0), sightRange, hitLayerOnly);
                // This side probes down by the transform's y scale plus 0.1, not by the sprite
                // height.
                ground = Physics2D.Raycast(rayPos, Vector2.down, transform.localScale.y + 0.1f, groundLayer);
                if (!hit)
                {
                    rayPos.y -= heightOfEnemy / 3;
                    hit = Physics2D.Raycast(rayPos, new Vector2(1, 0), sightRange, hitLayerOnly);
                }

                if (hit && ground)
                {
                    eState = EnemyState.Chasing;
                    StopAllCoroutines();
                    yield return 0;
                }
                break;
        }
        yield return new WaitForSeconds(randomTime);     // wait for some seconds
        eState = EnemyState.Idle;
        yield return 0;

    }

    // Attacking state
    IEnumerator AttackState()
    {
        // Stands still. It leaves for Chasing once the ray within attackRange stops hitting the
        // Player. ChickenEnemy times the strikes while eState stays Attacking.
        Movement(new Vector2(0, 0));

        // Direction they should face when patrol
        Vector3 direction = transform.localScale;
        direction.z = 0;
        direction.y = 0;

        // Change direction that the enemy is facing based on if there enemy is facing left or right
        if (sr.flipX == false)
        {
            if (direction.x > 0)
            {
                direction.x *= -1;
            }
            else if (direction.x < 0)
            {
                direction.x = 1;
            }
        }


        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction.normalized, attackRange, hitLayerOnly);

        // If it does not see a player
        if (!hit || hit.collider.gameObject.tag != "Player")
        {
            eState = EnemyState.Chasing;
            StopAllCoroutines();
        }

        yield return 0;
    }

    // Idling State
    IEnumerator IdleState()
    {
        // A Player within attackRange goes straight to Attacking, and one farther away to Chasing.
        // With no sighting, the enemy returns to Patrolling after 3 s.
        Movement(new Vector2(0, 0));
        // Change position for raycast to hit, in order to see if it can see a player
        Vector3 direction = transform.localScale;
        direction.z = 0;
        direction.y = 0;

        // Direction they should face when patrol
        if (dir == Direction.LEFT)
        {
            direction.x = -1;
        }
        else
        {
            direction.x = 1;
        }

        RaycastHit2D hit = Physics2D.Raycast(transform.position + direction, direction.normalized, sightRange, hitLayerOnly);

        if (hit && hit.collider.gameObject.tag == "Player")
        {
            if (GetDistance() <= attackRange)
                eState = EnemyState.Attacking;
            else
                eState = EnemyState.Chasing;
            StopAllCoroutines();
            yield return 0;
        }
        else
        {
            yield return new WaitForSeconds(3f);     // wait for some secs to change state
            eState = EnemyState.Patrolling;
        }


        yield return 0;
    }

    /// <summary>
    /// Centre-to-centre distance, including any vertical gap.
    /// </summary>
    protected float GetDistance()
    {
        return Vector3.Distance(transform.position, player.transform.position);
    }

    // When enemy gets hit by Chopsticks or PlayerPunchbox
    protected void OnCollisionEnter2D(Collision2D coll)
    {
        // hit stays set until the punch box or chopsticks leave contact, so one overlap deals one
        // point of damage.
        if (coll.gameObject.tag == "PlayerPunchBox" || coll.gameObject.tag == "SwingingChopsticks")
        {
            if (!hit)
            {
                Health--;
                // The same handler serves every enemy type, so each type's hit state is requested.
                anim.Play("china_chicken_hit");
                anim.Play("china_noodle_hit");
                anim.Play("china_rice_hit");
                anim.Play("china_pig_hit");
                // Knock-back goes along the object's right axis, whichever side the hit came from.
                rb2d.AddForce(transform.right * 100, ForceMode2D.Impulse);
                // The check is == 0, so it fires only on the hit that takes health from 1 to 0.
                // The explosion and the enemy both last 0.7 s. The drop spawns 2 units up.
                if (Health == 0)
                {

                    anim.SetBool("Death", true);        // Enemy Die Animation Play
                    var hitEffect = Instantiate(explosion, transform.position + new Vector3(0, 1), Quaternion.identity);        //Enemy Explosion Prefab Instantiate When die
                    Destroy(hitEffect, 0.7f);
                    Instantiate(drop, transform.position + new Vector3(0, 2), Quaternion.identity);                  //Ingredient Instantiate When die
                    Destroy(gameObject, 0.7f);                                     // If enemy is dead, enemy gets destroyed
                }

                hit = true;                     // Enemy can only be hit once
            }


        }
        else if (coll.gameObject.tag == "Ground")
        {
            // From the first Ground contact on, Update runs the state machine. This flag is never
            // cleared.
            initialHitGround = true;
        }
    }


    // when enemy is not hit anymore
    protected void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "PlayerPunchBox" || coll.gameObject.tag == "SwingingChopsticks")
        {
            if (hit)
            {
                hit = false;
            }
        }
    }

    /// <summary>
    /// Clears the four shared animator bools before a state sets its own.
    /// </summary>
    protected virtual void SetAnimFalse()
    {
        anim.SetBool("Patrol", false);
        anim.SetBool("Idle", false);

        anim.SetBool("Chasing", false);
        anim.SetBool("Attack", false);
    }

    protected virtual void Update()
    {
        if (initialHitGround)
        {
            // Change Direction of Enemy
            if (rb2d.velocity.x >= 0.1f)
            {
                gameObject.GetComponent<SpriteRenderer>().flipX = true;

            }
            else if (rb2d.velocity.x <= -0.1f)
            {

                gameObject.GetComponent<SpriteRenderer>().flipX = false;

            }

            //Always be in a state

            switch (eState)
            {
                // Start Coroutine of each enemy state
                case EnemyState.Attacking:
                    // A fresh coroutine starts every frame. Each runs one step at once, up to its
                    // first yield.
                    SetAnimFalse();
                    StartCoroutine(AttackState());
                    break;

                case EnemyState.Chasing:
                    SetAnimFalse();
                    anim.SetBool("Chasing", true);
                    StartCoroutine(ChasingState());
                    break;

                case EnemyState.Patrolling:
                    SetAnimFalse();
                    anim.SetBool("Patrol", true);
                    StartCoroutine(PatrollingState());
                    break;

                case EnemyState.Idle:
                    SetAnimFalse();
                    anim.SetBool("Idle", true);
                    StartCoroutine(IdleState());
                    break;

            }
        }
    }

    //General Patrol function where it handles left and right walking
    private void Patrol()
    {
        // With canWalk false, the enemy stays in place, but patrol sighting still runs.
        if (canWalk)
        {
            switch (dir)
            {
                case Direction.LEFT:
                    Movement(Vector2.left);
                    CheckEdge(-transform.right);
                    break;
                case Direction.RIGHT:
                    Movement(Vector2.right);
                    CheckEdge(transform.right);
                    break;
            }
        }
    }
}

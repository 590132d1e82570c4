/*
 * Drives a ground-bound 2D enemy through a state machine of Patrol, Detect, Chasing, Attack,
 * KnockBack and Stun. Update picks the state from eState each frame, but only after the enemy has
 * first touched ground. Patrol raycasts ahead for the player and moves to Detect or Attack by
 * distance. Detect pauses and then moves to Attack, Attack falls back to Chasing once the player
 * is out of range, and Chasing returns to Patrol at a ledge or past chase range. Punch or
 * chopstick hits lower health and may knock the enemy into Stun; at zero, Death plays effects,
 * frees the spawn point and reveals a pre-made ingredient drop.
 */
using UnityEngine;
using System.Collections;

public class EnemyBehaviour2 : MonoBehaviour
{
    /// <summary>
    /// stunTime counts down in Stun and is reset to 1.5 when the stun ends, so each stun lasts
    /// about 1.5 seconds.
    /// </summary>
    protected float patrolTime = 3.0f, xColliderOffset = -0.25f, stunTime = 1.5f;
    /// <summary>
    /// firstHit lets ChasingState set timer only on the first arrival in attack range; it is set
    /// back to true when the player escapes chase range.
    /// </summary>
    protected bool firstHit = true;

    protected enum EnemyState
    {
        Chasing,
        Attack,
        Patrol,
        Detect,
        Stun,
        KnockBack
    }
    public float speed = 1.0f;
    /// <summary>
    /// stopMovingTime is the Detect pause: it counts down from 1.0 second and is reset to 1.0 when
    /// Detect hands off to Attack.
    /// </summary>
    protected float stopMovingTime = 1.0f, colliderSizeY;
    /// <summary>
    /// prevState records the state held before a hit switched the enemy to KnockBack.
    /// </summary>
    protected EnemyState eState, prevState;
    protected Rigidbody2D rb2d;
    /// <summary>
    /// vel is the unit walking direction, left or right; colliderOffSet is a cached copy of the
    /// collider offset whose x sign Flip mirrors along with the sprite.
    /// </summary>
    protected Vector2 vel, colliderOffSet;
    protected bool movingRight;
    protected SpriteRenderer rend;
    protected Animator anim;
    protected GameObject player;
    protected PlayerBehaviour pb;
    private CameraBehaviour camBehav;
    protected float stunTimer, timer, stopAttackingTime;
    protected CircleCollider2D circleCollider;
    private float originalSizeX;
    protected float colliderRadius;
    public LayerMask hitLayer;
    protected int enemyHealth;
    protected bool gotHit;
    public GameObject enemyStunEffect;
    public GameObject enemyDetectEffect, enemyHitEffect, explosionEffect, ingredientDrop;
    protected GameObject ingredientCreated;
    private bool hitByChopstick;
    /// <summary>
    /// Update does nothing until this becomes true on the first contact with ground.
    /// </summary>
    protected bool initialHitGround = false;
    [HideInInspector]
    public SpawnPoint oriPoint;
    /// <summary>
    /// Both are compared with the enemy-to-player distance, attack first, so chasing happens only
    /// for distances from attackDis up to chaseDis; for NoodleEnemy2 (6 and 8) that is 6 to 8
    /// units.
    /// </summary>
    protected int chaseDis, attackDis;
    protected float attackInterval;
    /// <summary>
    /// detect is true while Detect holds the enemy still; the Chasing case skips ChasingState while
    /// it is set, and Stun clears it.
    /// </summary>
    protected bool detect;
    protected AudioLibrary audio;
    

    protected virtual void Start()
    {
        eState = EnemyState.Patrol;
        prevState = eState;
        rb2d = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>();
        // Radius and offset are cached once; the edge probes use the radius, and Flip writes
        // mirrored offsets back to the collider.
        colliderRadius = circleCollider.radius;
        colliderOffSet = circleCollider.offset;
        vel = Vector2.left;
        rend = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        camBehav = Camera.main.GetComponent<CameraBehaviour>();
        gotHit = false;
        rb2d.velocity = new Vector2(0.0f, 0.0f);
        rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
        pb = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
        player = GameObject.FindGameObjectWithTag("Player");

        originalSizeX = transform.localScale.x;

        if (originalSizeX < 0)
        {
            originalSizeX *= 1;
        }

        initialHitGround = false;
        // The drop is spawned now, two units above, and hidden; ExplosionEffect later moves it
        // above the body and shows it. It has no parent, so it outlives this enemy's Destroy.
        ingredientCreated = Instantiate(ingredientDrop, transform.position + new Vector3(0, 2, 0), Quaternion.identity);
        ingredientCreated.SetActive(false);
        audio = FindObjectOfType<AudioLibrary>().GetComponent<AudioLibrary>();
      
    }

    protected virtual void Update()
    {
        // Until ground contact the enemy just falls under physics; no state logic, flipping or
        // death check runs.
        if (initialHitGround)
        {
            switch (eState)
            {
                case EnemyState.Patrol:
                    anim.SetBool("Patrol", true);
                    anim.SetBool("Attack", false);
                    anim.SetBool("Chasing", false);
                    Patrol();
                    break;
                case EnemyState.Attack:
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", true);
                    anim.SetBool("Chasing", false);

                    AttackState();
                  
                    break;
                case EnemyState.Chasing:
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", false);
                    anim.SetBool("Chasing", true);
                    anim.SetBool("IdleAngry", false);
                    anim.SetBool("Hit", false);


                    // While detect is set, this case keeps the chase animation but does not move
                    // the enemy.
                    if (!detect)
                    {
                        ChasingState();
                    }
                  
                    break;
                case EnemyState.Detect:
                    anim.SetBool("IdleAngry", true);
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", false);
                    anim.SetBool("Chasing", false);
                    anim.SetBool("Hit", false);

                    Detect();
                    break;
                case EnemyState.KnockBack:
                    KnockBack();
                    break;
                case EnemyState.Stun:
                    Stun();
                    break;
            }
            // Flip and Death run after the state logic on every grounded frame, whatever the
            // state.
            Flip();
            Death();
        }
    }

    /// <summary>
    /// Faces the player, holds still for stopMovingTime seconds, then hands off to Attack; at 60
    /// fps the timer drops about 0.0167 per frame, so roughly 60 frames pass before the switch.
    /// </summary>
    protected void Detect()
    {
        // A negative x scale means facing right, the same rule Flip uses, so the scale is negated
        // only when it points away from the player.
        if (transform.position.x < player.transform.position.x)
        {
            if (transform.localScale.x > 0)
            {
                Vector3 vec = transform.localScale;
                vec.x *= -1;
                transform.localScale = vec;
            }

        }
        if (transform.position.x > player.transform.position.x)
        {
            if (transform.localScale.x < 0)
            {
                Vector3 vec = transform.localScale;
                vec.x *= -1;
                transform.localScale = vec;
            }
        }
        stopMovingTime -= Time.deltaTime;
        if (enemyHealth != 0)
        {
            // This runs on every Detect frame, so a new one-second coroutine starts each frame and
            // the indicator stays on until one second after the last one started.
            StartCoroutine("EnemyDetectEffect");
        }
        if (stopMovingTime > 0)
        {
            detect = true;
            rb2d.velocity = Vector3.zero;
        }
        else
        {
            detect = false;
            stopMovingTime = 1.0f;
            eState = EnemyState.Attack;
        }


    }
    private IEnumerator EnemyDetectEffect()
    {
        enemyDetectEffect.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        enemyDetectEffect.SetActive(false);

        yield return 0;
    }

    /// <summary>
    /// Mirrors sprite and collider offset to the horizontal direction of travel: moving right gives
    /// a negative x scale and negative offset x, moving left positive ones, and zero x velocity
    /// leaves both unchanged.
    /// </summary>
    protected virtual void Flip()
    {
        if (rb2d.velocity.x > 0)
        {
            if (transform.localScale.x > 0)
            {
                Vector2 vec = transform.localScale;
                vec.x *= -1;
                transform.localScale = vec;
            }
            if (colliderOffSet.x > 0)
            {
                colliderOffSet.x *= -1;
                circleCollider.offset = colliderOffSet;
            }
        }
        else if (rb2d.velocity.x < 0)
        {
            if (transform.localScale.x < 0)
            {
                Vector2 vec = transform.localScale;
                vec.x *= -1;
                transform.localScale = vec;
            }
            if (colliderOffSet.x < 0)
            {
                colliderOffSet.x *= -1;
                circleCollider.offset = colliderOffSet;
            }
        }

    }

    /// <summary>
    /// Walks at speed along vel, turns at ledges, and looks for the player with a forward ray of
    /// length chaseDis on hitLayer.
    /// </summary>
    protected virtual void Patrol()
    {
        rb2d.velocity = vel * speed;

        // CheckEdge reverses vel itself when there is no ground ahead, so the turn happens through
        // this call.
        if (!CheckEdge())
        {
            
        }

        // The ray starts 0.1 past the collider's front edge, which keeps it from starting inside
        // the enemy's own collider.
        Vector3 vec = vel * (GetComponent<CircleCollider2D>().radius + 0.1f);
        RaycastHit2D hit = Physics2D.Raycast(transform.position + vec, vel, chaseDis, hitLayer);
        Debug.DrawRay(transform.position + vec, vel, Color.blue);
        if (hit)
        {
            if (hit.collider.tag == "Player")
            {
                float distance = Vector3.Distance(player.transform.position, transform.position);
                // Example with attackDis 6 and chaseDis 8: a player 5 units away gives Attack with
                // a static body, 7 units gives Detect, and 8 or more (possible when the player is
                // also offset vertically) changes nothing.
                if (distance < attackDis)
                {
                    eState = EnemyState.Attack;
                    rb2d.bodyType = RigidbodyType2D.Static;
                }
                else if (distance < chaseDis)
                {
                    eState = EnemyState.Detect;
                    // The detect sound is picked by the first name substring that matches.
                    if (gameObject.name.Contains("Chicken"))
                    {
                        audio.GetAudio(audio.EnemyAudio, "ChickenDetect", transform);
                    }
                    else if (gameObject.name.Contains("Rice"))
                    {
                        audio.GetAudio(audio.EnemyAudio, "RiceDetect", transform);
                    }
                    else if (gameObject.name.Contains("Noodle"))
                    {
                        audio.GetAudio(audio.EnemyAudio, "NoodleDetect", transform);
                    }
                    else if (gameObject.name.Contains("Pig"))
                    {
                        audio.GetAudio(audio.EnemyAudio, "PigDetect", transform);
                    }
                    rb2d.bodyType = RigidbodyType2D.Dynamic;
                }
               
            }
        }
    }

    /// <summary>
    /// The first contact with "Ground" enables the Update logic and freezes Y position, so later
    /// movement is purely horizontal; the initialHitGround check makes this run once.
    /// </summary>
    protected void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground" && !initialHitGround)
        {
            initialHitGround = true;
            rb2d.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
            rb2d.velocity = vel;
        }
    }

    /// <summary>
    /// Casts a 0.1-unit ray down from the bottom front of the collider, one radius ahead along
    /// vel.x and one radius below center. With no ground it reverses vel and movingRight and
    /// returns false, otherwise it returns true; callers rely on that reversal.
    /// </summary>
    protected bool CheckEdge()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(colliderRadius * vel.x, -colliderRadius, 0), Vector2.down, 0.1f);
        Debug.DrawRay(transform.position + new Vector3(colliderRadius * vel.x, -colliderRadius, 0), Vector2.down, Color.red);
        if (!hit)
        {
            vel = -vel;
            movingRight = !movingRight;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the same probe placed radius + 0.5 behind the enemy, opposite vel, and only reports
    /// whether there is ground there; with radius 0.5 it checks 1 unit behind center and 0.5 below.
    /// </summary>
    protected bool CheckEdgeBehind()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3((colliderRadius + 0.5f) * -vel.x, -colliderRadius, 0), Vector2.down, 0.1f);
        Debug.DrawRay(transform.position + new Vector3((colliderRadius + 0.5f) * -vel.x, -colliderRadius, 0), Vector3.down, Color.green);
        if (!hit)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Chooses by priority each frame: ledge ahead, then attack range, then chase range, else give
    /// up.
    /// </summary>
    protected virtual void ChasingState()
    {
        float distance = Vector3.Distance(player.transform.position, transform.position);
        // A ledge ends the chase: CheckEdge has already turned vel around, and the enemy goes back
        // to Patrol.
        if (!CheckEdge())
        {
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            eState = EnemyState.Patrol;
            return;
        }
        if (distance < attackDis)
        {
            rb2d.velocity = Vector3.zero;
            rb2d.bodyType = RigidbodyType2D.Static;
            if (firstHit)
            {
                timer = attackInterval;
                firstHit = false;
            }
            eState = EnemyState.Attack;
        }
        else if (distance < chaseDis)
        {
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            // Moves straight at the player at 4 units per second (normalized direction times 4),
            // while vel keeps only the left/right sign so CheckEdge and Patrol probe the correct
            // side.
            Vector2 direction = (player.transform.position - transform.position).normalized;
            if (direction.x > 0)
            {
                vel = Vector2.right;
            }
            else if (direction.x < 0)
            {
                vel = Vector2.left;
            }
            rb2d.velocity = direction * 4.0f;
        }
        else
        {
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            firstHit = true;
            eState = EnemyState.Patrol;
        }
    }

    /// <summary>
    /// The base version only watches range: at attackDis or farther it returns to Chasing; the
    /// attack itself is left to overrides such as NoodleEnemy2.
    /// </summary>
    protected virtual void AttackState()
    {
        float distance = Vector3.Distance(player.transform.position, transform.position);
        if (distance >= attackDis)
        {
            eState = EnemyState.Chasing;
        }
       
    }

    /// <summary>
    /// Lasts a single frame: it shifts the enemy one unit along x away from the player with
    /// Translate, switches to Stun and shows the hit animation; only the x of awayFromPlayer is
    /// used.
    /// </summary>
    protected void KnockBack()
    {
        Vector3 awayFromPlayer = transform.position;
        if ((player.transform.position - transform.position).x > 0)
        {
            awayFromPlayer.x = -1f;
        }
        else
        {
            awayFromPlayer.x = 1f;
        }
        transform.Translate(new Vector3(awayFromPlayer.x, 0.0f, 0.0f));
        eState = EnemyState.Stun;
        anim.SetBool("Hit", true);
        anim.SetBool("Chasing", false);
        anim.SetBool("IdleAngry", false);
    }

    /// <summary>
    /// Keeps the body static until stunTime runs out (about 1.5 s), then resets the timer, makes
    /// the body dynamic, clears detect and resumes Chasing, finally moving along vel at 4 units per
    /// second.
    /// </summary>
    protected void Stun()
    {
        stunTime -= Time.deltaTime;
        if (stunTime > 0.0f)
        {
            rb2d.bodyType = RigidbodyType2D.Static;
        }
        else
        {

            Vector2 vec = rb2d.velocity;
            if (player.transform.position.x > transform.position.x)
            {
                vec.x = 0.1f;
            }
            else
            {
                vec.x = -0.1f;
            }
            rb2d.velocity = vec;
            stunTime = 1.5f;
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            eState = EnemyState.Chasing;
            detect = false;
            anim.SetBool("Hit", false);
            rb2d.velocity = vel * 4.0f;
        }

    }

    private IEnumerator EnemyStunEffect()
    {
        enemyStunEffect.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        enemyStunEffect.SetActive(false);

        yield return 0;
    }
    private IEnumerator EnemyHitEffect()
    {
        enemyHitEffect.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        enemyHitEffect.SetActive(false);

        yield return 0;
    }
    /// <summary>
    /// Runs after death: at 1 s the sprite hides and the explosion shows, and at 1.5 s the
    /// explosion hides and the ingredient appears two units above the body, which is before the 2.5
    /// s Destroy.
    /// </summary>
    private IEnumerator ExplosionEffect()
    {
        yield return new WaitForSeconds(1.0f);
        rend.enabled = false;
        explosionEffect.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        explosionEffect.SetActive(false);
        ingredientCreated.transform.position = transform.position + new Vector3(0, 2, 0);
        ingredientCreated.SetActive(true);
      
        // Ends any detect, hit or stun effect coroutines still running on this component.
        StopAllCoroutines();
        yield return 0;
    }


    /// <summary>
    /// Handles a punch or chopstick hit that arrives as a solid collision; OnTriggerEnter2D does
    /// the same for trigger hitboxes.
    /// </summary>
    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        // A punch or a chopstick counts only while health is above 0.
        if ((coll.gameObject.tag == "PlayerPunchBox" || coll.gameObject.tag == "SwingingChopsticks") && enemyHealth > 0)
        {
            hitByChopstick = true;
            if (hitByChopstick)
            {

                hitByChopstick = false;

            }
            // Knockback needs ground both behind and ahead. && runs CheckEdgeBehind first, and
            // CheckEdge, if reached at a ledge, also reverses vel; without ground on both sides
            // the enemy still takes damage but keeps its state.
            if (CheckEdgeBehind() && CheckEdge())
            {
                // Keeps the state from before the first of several quick hits rather than Stun or
                // KnockBack.
                if (eState != EnemyState.Stun && eState != EnemyState.KnockBack)
                {
                    prevState = eState;
                }
                eState = EnemyState.KnockBack;
               
            }
            // Death only fires at exactly 0.
            enemyHealth -= 1;
            anim.SetBool("Hit", true);
            anim.SetBool("Chasing", false);
            anim.SetBool("Attack", false);
            anim.SetBool("Patrol", false);
            anim.SetBool("IdleAngry", false);

            camBehav.ShakeCamera(0.15f, 0.15f);
            stunTimer = 0.0f;
            StartCoroutine("EnemyHitEffect");
            // Example with health 2: the first hit leaves 1 and starts the stun effect; the second
            // leaves 0 and skips it, then the next Update runs Death, which sets -1 so the
            // enemyHealth > 0 guard ignores later hits.
            if (enemyHealth != 0)
            {
                StartCoroutine("EnemyStunEffect");
            }
        }
    }
    /// <summary>
    /// Trigger counterpart of OnCollisionEnter2D, with the same damage and knockback steps,
    /// preceded by a hit sound chosen by name substring.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if ((coll.gameObject.tag == "PlayerPunchBox" || coll.gameObject.tag == "SwingingChopsticks") && enemyHealth > 0)
        {

            if (gameObject.name.Contains("Chicken"))
            {
                audio.GetAudio(audio.EnemyAudio, "ChickenHit", transform);
            }
            else if (gameObject.name.Contains("Rice"))
            {
                audio.GetAudio(audio.EnemyAudio, "RiceHit", transform);
            }
            else if (gameObject.name.Contains("Noodle"))
            {
                audio.GetAudio(audio.EnemyAudio, "NoodleHit", transform);
            }
            
            hitByChopstick = true;
            if (hitByChopstick)
            {

                hitByChopstick = false;

            }
            if (CheckEdgeBehind() && CheckEdge())
            {
                if (eState != EnemyState.Stun && eState != EnemyState.KnockBack)
                {
                    prevState = eState;
                }
                eState = EnemyState.KnockBack;

            }
            enemyHealth -= 1;
            anim.SetBool("Hit", true);
            anim.SetBool("Chasing", false);
            anim.SetBool("Attack", false);
            anim.SetBool("Patrol", false);
            anim.SetBool("IdleAngry", false);

            camBehav.ShakeCamera(0.15f, 0.15f);
            stunTimer = 0.0f;
            StartCoroutine("EnemyHitEffect");
            if (enemyHealth != 0)
            {
                StartCoroutine("EnemyStunEffect");
            }
        }
    }
    /// <summary>
    /// Runs once: at exactly 0 health it plays a death sound chosen by name, sets health to -1 so
    /// this branch cannot repeat, stops the body, switches the animator to Death, starts the
    /// explosion sequence and schedules Destroy after 2.5 s.
    /// </summary>
    protected void Death()
    {
        if (enemyHealth == 0)
        {
          
            if (gameObject.name.Contains("Chicken"))
            {
                audio.GetAudio(audio.EnemyAudio, "ChickenDeath", transform);
            }
            else if (gameObject.name.Contains("Rice"))
            {                
                audio.GetAudio(audio.EnemyAudio, "RiceDeath", transform);
            }
            else if (gameObject.name.Contains("Noodle"))
            {
                audio.GetAudio(audio.EnemyAudio, "NoodleDeath", transform);
            }
            else if (gameObject.name.Contains("Pig"))
            {
                audio.GetAudio(audio.EnemyAudio, "PigDeath", transform);
            }
            enemyHealth = -1;
            rb2d.velocity = Vector3.zero;
            anim.SetBool("Death", true);
            anim.SetBool("Hit", false);
            anim.SetBool("Chasing", false);
            anim.SetBool("IdleAngry", false);
            anim.SetBool("Attack", false);
            anim.SetBool("Patrol", false);
            // oriPoint is never assigned in this class, so it has to be set before the enemy dies.
            oriPoint.ClearEnemy();
            StartCoroutine("ExplosionEffect");
            Destroy(this.gameObject, 2.5f);
        }

    }


}

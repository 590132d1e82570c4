/*
 * Drives a flying pig enemy as a per-frame state machine over the inherited eState. Patrol sweeps
 * back and forth at its spawn height, Chasing follows the player horizontally, Attack swoops down
 * at the player and climbs back, and Detect only changes animation. Child sight triangles handled
 * by PigSight switch the state through SetState, while collisions bounce the swoop off the player
 * and the ground. The spawn height originalY acts as a ceiling: Update and several states clamp
 * the pig back to it. A separate stun countdown freezes the body while pigGotHit is set, and
 * PigDeath runs once when pigHealth reaches 0, dropping the body, releasing an ingredient and
 * destroying the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PigEnemy22 : EnemyBehaviour2 {
    /// <summary>
    /// Spawn height. Reaching it from below clamps the pig there and ends a swoop's climb.
    /// </summary>
    protected float originalY;
    protected float originalX;
    protected PolygonCollider2D childCollider;
    public bool childCollideWithPlayer;
    bool attacked;

    protected float sightRange;
    private float maxPatrolDistance = 7;
    protected float maxSightAngle = 75;
    protected float minSightAngle = 30;

    public bool swoopingDown;
    Vector2 swoopDiretion;

    /// <summary>
    /// Patrol velocity, kept so it can be restored when the stun ends and the body is Dynamic
    /// again.
    /// </summary>
    Vector2 currentVelo;

    private Animator animator;
    /// <summary>
    /// Swoop direction. SetState(1) aims it at the player, and the swoop then zeroes its y,
    /// reflects it off the ground and sets y to 1 for the climb.
    /// </summary>
    protected Vector2 dir;
    /// <summary>
    /// Set at the bottom of a swoop or on a player hit, cleared by the ground bounce, and fed to
    /// the Attack animation bool.
    /// </summary>
    bool swoopHit;

    public float attackCoolDownTimer;
    public int pigHealth;
    public bool pigGotHit;

    /// <summary>
    /// Stun countdown in seconds. The exact value 2 also marks the first frame of a stun.
    /// </summary>
    private float pigGotHitTime = 2f;
    private float pigSwoopSpeed = 6.5f;

    Vector3 rotation;

    bool dead;

    /// <summary>
    /// Distance from the spawn point to the nearest Ground below. It is measured once in Start and
    /// sets the length of Patrol's edge rays.
    /// </summary>
    float distFromGround;

    public LayerMask maskToIgnore;

    Vector3 originalPosition;

    protected override void Start()
    {
        base.Start();
        attackCoolDownTimer = 3;
        attackDis = 5;
        sightRange = 5f;
        pigHealth = 2;
        originalY = transform.position.y;
        originalX = transform.position.x;
        // Patrol starts moving right at 3 units per second, and currentVelo remembers that
        // velocity.
        rb2d.velocity = new Vector2(3, 0);
        currentVelo = rb2d.velocity;
        childCollider = transform.GetChild(0).GetComponent<PolygonCollider2D>();
        swoopingDown = false;
        animator = GetComponent<Animator>();
        pigGotHit = false;

        //raycast from pig to floor to determine distance from it to the ground
        RaycastHit2D[] hitsB = Physics2D.RaycastAll(transform.position, Vector2.down, 100);

        GameObject nearestPlatform = null;
        // Keeps the Ground hit whose pivot is closest below the pig. For example, grounds at y 2
        // and y -4 under a pig at y 8 give gaps of 6 and 12, so the one at y 2 wins.
        foreach (var hit in hitsB)
        {
            if (hit.collider.gameObject.tag == "Ground")
            {
                //store the first fround that can be possibly hit
                GameObject newLocation = hit.collider.gameObject;

                //if cloest platform has been found, prepare to compare
                if (nearestPlatform)
                {
                    //if the distance between the new platform is closer than the current, replace it with the new platform and calculate as distance
                    if (transform.position.y - nearestPlatform.transform.position.y > transform.position.y - newLocation.transform.position.y)
                    {
                        nearestPlatform = newLocation;
                    }
                }
                else
                {
                    //if current platform is null, store as default and calculate
                    nearestPlatform = newLocation;
                }
            }
        }

        // Needs at least one Ground-tagged hit within 100 units below. The distance runs pivot to
        // pivot, not to the ray's hit point.
        distFromGround = Vector3.Distance(nearestPlatform.transform.position, transform.position);
        dead = false;
        originalPosition = this.transform.position;
    }

    protected override void Update()
    {
        // Once dead, all per-frame logic stops; the object is already scheduled for destruction.
        if (dead)
            return;

        // Each P key press takes one health. PigDeath acts only when this lands exactly on 0.
        if (Input.GetKeyDown(KeyCode.P))
        {
            pigHealth--;
        }

        // States run only while the inherited gotHit is false. pigGotHit below is a separate flag
        // with its own stun.
        if (!gotHit)
        {
            switch (eState)
            {
                case EnemyState.Patrol:
                    Patrol();
                    animator.SetBool("Patrol", true);
                    anim.SetBool("Attack", false);
                    anim.SetBool("Chasing", false);
                    break;

                case EnemyState.Chasing:
                    // The coroutine is started again on every frame spent chasing.
                    if(pigHealth != 0)
                    {
                        StartCoroutine("EnemyDetectEffect");
                    }
                    animator.SetBool("Chasing", true);
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", false);
                    ChasingState();
                    break;

                case EnemyState.Attack:
                    // The Attack bool follows swoopHit, so the attack animation waits until the
                    // swoop reaches the player's level.
                    animator.SetBool("Attack", swoopHit);
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Chasing", false);
                    AttackState();
                    break;
                // Detect changes animation only and sets no movement.
                case EnemyState.Detect:
                    animator.SetBool("Chasing", true);
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", false);
                    break;
            }
        }

        // The stun lasts 2 seconds. The body turns Static while the countdown runs. Once it drops
        // below 0, the flag clears, the body becomes Dynamic with the stored patrol velocity, and
        // the timer resets to 2 for the next hit.
        if (pigGotHit && pigHealth != 0)
        {
            // The sound and effects start once, on the first frame of the stun.
            if (pigGotHitTime == 2)
            {
                audio.GetAudio(audio.EnemyAudio, "PigHit", transform);

                StartCoroutine("EnemyStunEffect");
                StartCoroutine("EnemyHitEffect");
            }

            //the pig will not move when it has been hit
            rb2d.bodyType = RigidbodyType2D.Static;
            pigGotHitTime -= Time.deltaTime;

            if (pigGotHitTime < 0)
            {
                pigGotHit = false;
                rb2d.bodyType = RigidbodyType2D.Dynamic;
                pigGotHitTime = 2;

                rb2d.velocity = currentVelo;
            }
        }

        anim.SetBool("Hit", pigGotHit);
        Flip();
        PigDeath();

        // Rotation is reset every frame because AttackState lifts every Rigidbody constraint,
        // rotation included.
        transform.rotation = Quaternion.Euler(0, 0, 0);

        // Clamps the pig at spawn height from above. For example, a pig spawned at y 4 that rises
        // to 4.2 is put back at 4 with the cooldown reset.
        if (transform.position.y >= originalY)
        {
            Vector2 pigPos = transform.position;
            pigPos.y = originalY;
            transform.position = pigPos;
            attackCoolDownTimer = 3;
        }
    }

    /// <summary>
    /// Shows the detect marker for half a second.
    /// </summary>
    IEnumerator EnemyDetectEffect()
    {
        enemyDetectEffect.SetActive(true);

        yield return new WaitForSeconds(.5f);

        enemyDetectEffect.SetActive(false);
        yield return 0;
    }

    /// <summary>
    /// The stun marker lasts 1.5 s of the 2 s stun; the hit marker below lasts 0.5 s.
    /// </summary>
    IEnumerator EnemyStunEffect()
    {
        enemyStunEffect.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        enemyStunEffect.SetActive(false);
        yield return 0;
    }

    IEnumerator EnemyHitEffect()
    {
        enemyHitEffect.SetActive(true);

        yield return new WaitForSeconds(.5f);

        enemyHitEffect.SetActive(false);
        yield return 0;
    }

    /// <summary>
    /// Death sequence, run inside the 2.5 s before PigDeath's Destroy. After 1 s it hides the
    /// sprite and shows the explosion for 0.5 s. It then places the ingredient one unit above the
    /// pig, nudges it upward and activates it. Finally it stops every coroutine on this object,
    /// this one included.
    /// </summary>
    IEnumerator ExplosionEffect()
    {
        yield return new WaitForSeconds(1);
        rend.enabled = false;
        explosionEffect.SetActive(true);

        yield return new WaitForSeconds(.5f);

        explosionEffect.SetActive(false);

        ingredientCreated.transform.position = transform.position + new Vector3(0, 1, 0);
        ingredientCreated.GetComponent<Rigidbody2D>().AddForce(Vector2.up);
        ingredientCreated.SetActive(true);
        StopAllCoroutines();
        yield return 0;
    }

    /// <summary>
    /// Faces the pig by the sign of localScale.x: moving right requires a negative x scale and
    /// moving left a positive one. Zero horizontal velocity leaves the scale unchanged.
    /// </summary>
    protected override void Flip()
    {
        //if the rigidbody is going to the right, turn pig to the right
        if (rb2d.velocity.x > 0)
        {
            if (transform.localScale.x > 0)
            {
                Vector2 vec = transform.localScale;
                vec.x *= -1;
                transform.localScale = vec;
            }
        }
        else if (rb2d.velocity.x < 0) //otherwise turn pig to the left
        {
            if (transform.localScale.x < 0)
            {
                Vector2 vec = transform.localScale;
                vec.x *= -1;
                transform.localScale = vec;
            }
        }
    }

    /// <summary>
    /// Switches to Chasing only at or above spawn height, stopping the pig there and showing both
    /// sight triangles again.
    /// </summary>
    protected void DetectEnemy()
    {
        if (transform.position.y >= originalY)
        {
            Vector2 pigPos = transform.position;
            pigPos.y = originalY;
            transform.position = pigPos;
            attackCoolDownTimer = 3;
            rb2d.velocity = Vector2.zero;
            eState = EnemyState.Chasing;
            Transform chasingTriangle = transform.Find("ChasingTriangle");
            chasingTriangle.gameObject.SetActive(true);
            Transform attackTriangle = transform.Find("AttackTriangle");
            attackTriangle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Locks Y and rotation, then probes for ground with two downward rays. Both start 3 units
    /// below the pig, one a unit ahead of the movement direction and one a unit behind. Each is
    /// distFromGround minus 3 long, so it just reaches the measured ground. For example, with
    /// distFromGround 8 the rays cover 3 to 8 units below the pig.
    /// </summary>
    protected override void Patrol()
    {
        rb2d.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;

        Vector2 newVelo = rb2d.velocity;
        newVelo.y = 0;

        Vector3 dir = Vector3.right;
        if(newVelo.x < 0)
        {
            dir = Vector3.left;
        }

        RaycastHit2D hitA = Physics2D.Raycast(transform.position + (Vector3.down * 3) + dir, Vector2.down, distFromGround - 3);
        RaycastHit2D hitB = Physics2D.Raycast(transform.position + (Vector3.down * 3) + (dir * -1), Vector2.down, distFromGround - 3);

        //if nothing hits
        if (!hitA && !hitB)
        {
            // Neither ray hit, so the pig is off its platform and heads back toward
            // originalPosition.x at 3 units per second. Its y velocity is set once to the height
            // offset from the spawn point, then cleared in the stored velocity.
            float x = transform.position.x - originalPosition.x;

            if (x < 0)
            {
                currentVelo.x = 3;
            }
            else
            {
                currentVelo.x = -3;
            }

            currentVelo.y = transform.position.y - originalPosition.y;
            rb2d.velocity = currentVelo;
            currentVelo.y = 0;
            return;
        }
        else
        {
            Debug.DrawRay(transform.position + (Vector3.down * 3) + dir, Vector2.down, Color.red);

            // Only the front ray missed, so the edge is ahead and the pig turns around. For
            // example, moving left at -3 becomes +3.
            if (!hitA)
            {
                if (newVelo.x < 0)
                {
                    currentVelo.x = 3;
                }
                else
                {
                    currentVelo.x = -3;
                }
            }

            // If both rays hit, the stored velocity is reapplied unchanged.
            rb2d.velocity = currentVelo;
        }

        // Shows the triangles again after AttackState hid them. The early return above skips this
        // while the pig is off its platform.
        Transform chasingTriangle = transform.Find("ChasingTriangle");
        chasingTriangle.gameObject.SetActive(true);
        Transform attackTriangle = transform.Find("AttackTriangle");
        attackTriangle.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits one second, then normalizes dir and sets its y to 1, makes the collider solid again
    /// and launches the climb. For example, dir (-3, 0) becomes (-1, 1), giving velocity (-6.5,
    /// 6.5).
    /// </summary>
    IEnumerator HoldSwoop()
    {
        yield return new WaitForSeconds(1);
        dir = dir.normalized;
        dir.y = 1;
        circleCollider.isTrigger = false;
        rb2d.velocity = dir * pigSwoopSpeed;
        yield return 0;
    }

    /// <summary>
    /// Moves toward the player's x at 3 units per second, keeps the current vertical velocity, and
    /// clamps to spawn height as Update does.
    /// </summary>
    protected override void ChasingState()
    {
        //direction to the player
        Vector2 direction = player.transform.position - transform.position;
        direction.y = 0;
        direction.Normalize();

        //the direction to the player
        rb2d.velocity = new Vector2(direction.x * 3, rb2d.velocity.y);

        if (transform.position.y >= originalY)
        {
            Vector2 pigPos = transform.position;
            pigPos.y = originalY;
            transform.position = pigPos;
            attackCoolDownTimer = 3;
        }
    }


    /// <summary>
    /// The numbering differs from GetState: here 0 is Chasing and 1 is Attack, while GetState
    /// returns 0 for Attack and 1 for Chasing. Values 2 and 3 match in both. Each call with 1
    /// re-aims dir at the player, and values outside 0 to 3 change nothing.
    /// </summary>
    public void SetState(int state)
    {
        switch (state)
        {
            case 0:
                eState = EnemyState.Chasing;
                break;
            case 1:
                dir = player.transform.position - transform.position;
                eState = EnemyState.Attack;
                break;
            case 2:
                eState = EnemyState.Patrol;
                break;
            case 3:
                eState = EnemyState.Detect;
                break;
        }
    }

    /// <summary>
    /// Lifts all constraints and sets velocity every frame to dir.normalized times pigSwoopSpeed
    /// (6.5). The swoop is therefore steered only by changing dir.
    /// </summary>
    protected override void AttackState()
    {
        float distance = Mathf.Abs(transform.position.x - player.transform.position.x);

        rb2d.constraints = RigidbodyConstraints2D.None;
        swoopingDown = true;

        if (!swoopHit)
        {
            if (swoopingDown)
            {
                // Once the pig is 0.5 below the player's y, the swoop levels off and HoldSwoop
                // queues the climb a second later. swoopHit stops this from firing again before
                // the ground bounce clears it.
                if (transform.position.y <= player.transform.position.y - 0.50f)
                {
                    dir.y *= 0;
                    swoopHit = true;
                    StartCoroutine(HoldSwoop());
                    rb2d.velocity = dir.normalized * pigSwoopSpeed;
                }
            }
        }

        // After climbing (dir.y above 0) back to its original height, the swoop ends and the pig
        // returns to Patrol.
        if (transform.position.y >= originalY && dir.y > 0)
        {
            Vector2 pigPos = transform.position;
            pigPos.y = originalY;
            transform.position = pigPos;
            attackCoolDownTimer = 3;
            rb2d.velocity = Vector2.zero;
            eState = EnemyState.Patrol;
        }

        // This runs every frame, including the frame that switches back to Patrol.
        rb2d.velocity = dir.normalized * pigSwoopSpeed;

        // Both triangles are hidden while attacking, so PigSight cannot re-aim the swoop
        // mid-attack.
        Transform chasingTriangle = transform.Find("ChasingTriangle");
        chasingTriangle.gameObject.SetActive(false);
        Transform attackTriangle = transform.Find("AttackTriangle");
        attackTriangle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlisted states fall through to 0, the same value as Attack.
    /// </summary>
    public int GetState()
    {
        int state = 0;

        switch (eState)
        {
            case EnemyState.Attack:
                state = 0;
                break;
            case EnemyState.Chasing:
                state = 1;
                break;
            case EnemyState.Patrol:
                state = 2;
                break;
            case EnemyState.Detect:
                state = 3;
                break;
        }

        return state;
    }


    /// <summary>
    /// During an attack, touching the player levels the swoop, queues the climb and makes the
    /// collider a trigger so the pig passes through. Touching ground raises |dir.x| to at least 1
    /// and reflects dir.y. For example, dir (0.4, -2) becomes (1, 2), so the dive bounces back up.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D coll)
    {
        if (eState == EnemyState.Attack && !dead)
        {
            if (coll.gameObject.tag == "Player")
            {
                if (swoopingDown)
                {
                    audio.GetAudio(audio.EnemyAudio, "PigAttack", transform);
                    dir.y *= 0;
                    StartCoroutine(HoldSwoop());
                    swoopingDown = false;
                    swoopHit = true;
                    circleCollider.isTrigger = true;
                    rb2d.velocity = dir.normalized * pigSwoopSpeed;
                }
            }

            else if (coll.gameObject.tag == "Ground")
            {
                if (Mathf.Abs(dir.x) < 1)
                {
                    if (dir.x > 0)
                    {
                        dir.x = 1;
                    }
                    else
                    {
                        dir.x = -1;
                    }
                }

                swoopingDown = false;
                swoopHit = false;
                dir.y *= -1;
                rb2d.velocity = dir.normalized * pigSwoopSpeed;
            }
        }
        else
        {
            // Outside an attack, a pig at exactly 0 health that lands on Ground freezes and its
            // collider becomes a trigger.
            if (coll.gameObject.tag == "Ground"
                && pigHealth == 0)
            {
                rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
                circleCollider.isTrigger = true;
            }
        }

    }

    /// <summary>
    /// Trigger counterpart for a dead pig. By now the collider is a trigger and pigHealth is -1,
    /// which &lt;= 0 covers, so the body freezes where it lands.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground"
            && pigHealth <= 0)
        {
            if (rb2d)
            {
                rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
    }

    /// <summary>
    /// Runs once when pigHealth is exactly 0. It stops the pig and plays the death sound and
    /// animation, then clears the animation bools. It drops the body straight down as a trigger,
    /// with X frozen and half gravity, and hides both triangles. Finally it releases the spawn
    /// point through oriPoint and starts ExplosionEffect.
    /// </summary>
    protected void PigDeath()
    {
        if (pigHealth == 0 && !dead)
        {
            audio.GetAudio(audio.EnemyAudio, "PigDeath", transform);
            rb2d.velocity = Vector3.zero;
            anim.Play("china_pig_death");
            anim.SetBool("Hit", false);
            anim.SetBool("Chasing", false);
            anim.SetBool("IdleAngry", false);
            anim.SetBool("Attack", false);
            anim.SetBool("Patrol", false);
            rb2d.constraints = RigidbodyConstraints2D.FreezePositionX;
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            rb2d.gravityScale = 0.5f;
            rb2d.mass = 1;
            circleCollider.isTrigger = true;
            Transform chasingTriangle = transform.Find("ChasingTriangle");
            chasingTriangle.gameObject.SetActive(false);
            Transform attackTriangle = transform.Find("AttackTriangle");
            attackTriangle.gameObject.SetActive(false);
            oriPoint.ClearEnemy();
            StartCoroutine("ExplosionEffect");
            // Setting health to -1 and dead to true keeps the death sequence from running again.
            pigHealth = -1;

            Destroy(gameObject, 2.5f);
            dead = true;
        }
    }
}

/*
 * Noodle enemy on EnemyBehaviour2 whose attack launches a child "WindEnemyAttack" box toward where
 * the player stood. Once attackTimer reaches 3 s the box is shot and lives until 6 s; then the
 * timer resets, and the target follows the player while the next shot charges. Leaving attack
 * range sends the enemy back to Chasing and clears the aim. Patrol refills the timer, so the first
 * shot after spotting the player comes at once.
 */
using UnityEngine;

public class NoodleEnemy2 : EnemyBehaviour2
{
    private Transform AttackBox;
    private float attackDuration, attackRange;
    private Vector3 originalPlayerPosition;
    private float attackTimer;

    protected override void Start()
    {
        base.Start();

        attackInterval = 3f;
        attackTimer = attackInterval;
        originalPlayerPosition = Vector3.zero;

        // The enemy attacks under 6 units and chases from 6 to 8.
        attackDis = 6;
        attackRange = 3f;
        attackDuration = 3.0f;
        enemyHealth = 2;
        chaseDis = 8;

        AttackBox = transform.Find("WindEnemyAttack");

    }

    protected override void Update()
    {
        base.Update();

        // Pressing N lowers health by one.
        if (Input.GetKeyDown(KeyCode.N))
        {
            enemyHealth--;
        }

        if (eState == EnemyState.Patrol)
        {
            attackTimer = attackInterval;
        }
    }

    protected override void AttackState()
    {
        attackTimer += Time.deltaTime;

        // Vector3.zero marks "no target", so the first attack frame captures the player's
        // position.
        if (originalPlayerPosition == Vector3.zero)
        {
            originalPlayerPosition = player.transform.position;
        }
      
        // Leaving range pulls the box back to the enemy, zeroes the timer, clears the target and
        // resumes chasing along vel.
        if (Vector3.Distance(transform.position, player.transform.position) > attackDis)
        {
            AttackBox.gameObject.SetActive(false);
            AttackBox.transform.position = transform.position;
            attackTimer = 0;
            rb2d.velocity = vel;
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            eState = EnemyState.Chasing;
            originalPlayerPosition = Vector3.zero;
        }
        else
        {
            if (attackTimer >= attackInterval)
            {
                // The shot window runs while attackTimer is from attackInterval up to
                // attackInterval + attackDuration, 3 to 6 seconds; at 0 health it goes straight to
                // the reset branch.
                if (attackTimer < attackInterval + attackDuration && enemyHealth != 0)
                {
                    // The sound plays only on the frame the box turns on.
                    if (!AttackBox.gameObject.activeInHierarchy)
                    {
                        audio.GetAudio(audio.EnemyAudio, "NoodleAttack", transform);
                    }
                    AttackBox.gameObject.SetActive(true);

                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", true);
                    anim.SetBool("Chasing", false);
                    anim.SetBool("IdleAngry", false);

                    Vector2 direction = originalPlayerPosition - transform.position;

                    if (direction.x > 0)
                    {
                        if (transform.localScale.x > 0)
                        {
                            Vector2 vec = transform.localScale;
                            vec.x *= -1;
                            transform.localScale = vec;
                        }
                        // The box flies at one unit per second toward the target's side; facing
                        // follows the base class rule that a negative scale means right.
                        AttackBox.GetComponent<Rigidbody2D>().velocity = (Vector2.right);
                    }
                    else if (direction.x < 0)
                    {
                        if (transform.localScale.x < 0)
                        {
                            Vector2 vec = transform.localScale;
                            vec.x *= -1;
                            transform.localScale = vec;
                        }
                        AttackBox.GetComponent<Rigidbody2D>().velocity = (Vector2.left);
                    }

                    // Beyond attackRange, 3 units horizontally, the box stops but stays active
                    // until the window ends.
                    if ((Mathf.Abs(AttackBox.position.x - transform.position.x) > attackRange))
                    {
                        AttackBox.GetComponent<Rigidbody2D>().velocity = (Vector2.zero);
                    }
                }
                else
                {
                    // After the window the box is hidden and reset, and the timer restarts from 0,
                    // giving a 3-second pause before the next shot.
                    AttackBox.gameObject.SetActive(false);
                    AttackBox.transform.position = transform.position;
                    attackTimer = 0;

                    anim.SetBool("Attack", false);
                    anim.SetBool("IdleAngry", true);
                }
            }
            else
            {
                // Until the next shot, the target keeps tracking the player.
                originalPlayerPosition = player.transform.position;
            }

        }
      

    }
}

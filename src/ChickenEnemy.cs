/*
 * Chicken enemy that sets its stats on the shared enemy base and then runs the base state machine
 * each frame. While in the Attacking state it alternates idle waits with attacks. Each attack
 * shows an attack box briefly, placed on the side the sprite faces. It also keeps a health bar
 * filled in proportion to health.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChickenEnemy : BaseEnemyBehaviour
{
    public GameObject enemyAttackBox;

    // attack Interval
    float attackInterval, timer;
    float boxAppearingTimer;

    public float maxHealth;

    // health bar
    public Image healthBar;

    protected override void Start()
    {
        base.Start();
        // Expects the health bar Image on the first child of the second child of this object.
        healthBar = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        Health = 3;
        canWalk = true;

        // Speed
        walkSpeed = 2;

        chaseSpeed = 2.5f;

        // sight and attack radius
        attackRange = transform.localScale.x + player.transform.localScale.x;
        sightRange = 4;

        attackInterval = 2f;

        // The timer starts full, so the first frame in Attacking attacks at once.
        timer = attackInterval;

        randomTime = 3;
    }


    protected override void Update()
    {
        base.Update();
        // maxHealth is a float, so this divides as floats; for example, health 2 of 3 gives about
        // 0.67.
        healthBar.fillAmount = health / maxHealth;

        if (eState == EnemyState.Attacking)
        {
            timer += Time.deltaTime;
            if (timer < attackInterval)
            {
                // waiting between attacks, play idle animation

                SetAnimFalse();
                anim.SetBool("Idle", true);
            }
            else
            {

                SetAnimFalse();
                timer = 0;
                anim.SetBool("Attack", true);
                enemyAttackBox.SetActive(true);
                // With a 2 s interval, the box is shown for 0.5 s out of every 2 s.
                boxAppearingTimer = 0.5f;

            }

            boxAppearingTimer -= Time.deltaTime;
            if (boxAppearingTimer < 0)
            {

                enemyAttackBox.SetActive(false);
            }

            Vector2 attackPosition = transform.position;
            // flipX false means facing left, because the base sets flipX true when moving right;
            // the box then shifts left by its own x scale.
            if (sr.flipX == false)
            {
                attackPosition.x -= enemyAttackBox.transform.localScale.x;
            }
            else
            {
                attackPosition.x += enemyAttackBox.transform.localScale.x;

            }
            enemyAttackBox.transform.position = attackPosition;

        }
        else
        {
            // Leaving Attacking refills the timer, so the next attack starts at once.
            timer = attackInterval;
            enemyAttackBox.SetActive(false);
        }
    }
}

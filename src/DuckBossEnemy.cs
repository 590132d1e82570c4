/*
 * Runs a boss enemy's attack cycle on top of the base enemy behaviour, and fills a health bar
 * image every frame. While the shared state is Attacking, a timer sets off an attack every two
 * seconds and plays idle in between. Each attack shows a hitbox for about half a second on the
 * side the sprite faces. Any other state hides the box and primes the timer, so the next attack
 * fires on the first Attacking frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuckBossEnemy : BaseEnemyBehaviour
{
    public GameObject enemyAttackBox;
    private float attackInterval;
    private float timer;
    private float boxAppearingTimer;

    public float maxHealth;
    public Image healthBar;

    protected override void Start()
    {
        base.Start();

        // Expects the bar image on the first child of this object's second child.
        healthBar = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        
        this.Health = 10;
        this.canWalk = true;
        walkSpeed = 2;
        chaseSpeed = 2.5f;
        // Attack range is the player's sprite width plus this enemy's width; sight range reaches 4
        // units farther.
        attackRange = player.GetComponent<SpriteRenderer>().sprite.bounds.size.x + widthOfEnemy;
        sightRange = player.GetComponent<SpriteRenderer>().sprite.bounds.size.x + widthOfEnemy + 4f;

        attackInterval = 2.0f;
        timer = attackInterval;
    }

    protected override void SetAnimFalse()
    {
        anim.SetBool("Patrol", false);
        anim.SetBool("Idle", false);
        anim.SetBool("Attack", false);
    }

    protected override void Update()
    {
        base.Update();

        // The Image reads fillAmount in the 0 to 1 range, so health is divided by maxHealth.
        healthBar.fillAmount = health/maxHealth;

        if (eState == EnemyState.Attacking)
        {
            timer += Time.deltaTime;
            if (timer < attackInterval)
            {
                SetAnimFalse();
                anim.SetBool("Idle", true);
            }
            else
            {
                SetAnimFalse();
                timer = 0;
                anim.SetBool("Attack", true);
                enemyAttackBox.SetActive(true);
                boxAppearingTimer = 0.5f;
            }

            // The countdown keeps running after the box hides. It only has to drop below zero
            // about 0.5 s after each attack.
            boxAppearingTimer -= Time.deltaTime;
            if (boxAppearingTimer < 0)
            {
                enemyAttackBox.SetActive(false);
            }

            Vector2 attackPosition = transform.position;

            // Unflipped, the box sits one box-scale width left of the enemy; flipped, it sits to
            // the right.
            if (!sr.flipX)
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
            // Setting the timer to the full interval makes the first frame back in Attacking
            // attack at once.
            timer = attackInterval;
            enemyAttackBox.SetActive(false);
        }
    }
}

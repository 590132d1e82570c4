/*
 * Configures a noodle enemy on BaseEnemyBehaviour with two health and a health bar. While it is in
 * the Attacking state, a timer shows an attack box in front of it for half a second every two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoodleEnemy : BaseEnemyBehaviour {

    public GameObject enemyAttackBox;
    float attackInterval, timer, boxAppearingTimer;
    public float maxHealth;

    public Image healthBar;

    protected override void Start()
    {
        base.Start();
        healthBar = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        Health = 2;
        canWalk = true;
        walkSpeed = 1;
        chaseSpeed = 1.5f;
        // Reach is the sum of both x scales plus 2; with unit scales that is 4.
        attackRange = transform.localScale.x + player.transform.localScale.x + 2f; 
        sightRange = 5f;
        attackInterval = 2f;
        // The timer starts full, so the first Attacking frame attacks at once.
        timer = attackInterval;
        randomTime = 2;
    }

    protected override void Update()
    {
        base.Update();
        healthBar.fillAmount = health / maxHealth;

        if (eState == EnemyState.Attacking)
        {
            timer += Time.deltaTime;
            if(timer < attackInterval)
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
            boxAppearingTimer -= Time.deltaTime;
            if(boxAppearingTimer < 0)
            {
                enemyAttackBox.SetActive(false);
            }
            Vector2 attackPosition = transform.position;

            // An unflipped sprite places the box one box-width to the left of the enemy; a flipped
            // one places it to the right.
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
            timer = attackInterval;
            enemyAttackBox.SetActive(false);
        }

    }

   

}

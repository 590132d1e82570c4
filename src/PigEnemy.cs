/*
 * Runs the same attack loop as NoodleEnemy with pig values: three health, 3 seconds between
 * attacks, a box shown for 0.3 s, sight range 4, and reach equal to the two x scales added without
 * the extra 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class PigEnemy : BaseEnemyBehaviour {
    public GameObject enemyAttackBox;
    float attackInterval, timer, boxAppearingTimer;
    public float maxHealth;

    public Image healthBar;

    protected override void Start()
    {
        base.Start();
        // The bar image is found by index, as the first child of the enemy's second child.
        healthBar = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        Health = 3;
        canWalk = true;
        walkSpeed = 1;
        chaseSpeed = 1.5f;
        attackRange = transform.localScale.x + player.transform.localScale.x; 
        sightRange = 4f;
        attackInterval = 3f;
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
            // The box stays up until boxAppearingTimer drops below zero, about 0.3 seconds later.
            boxAppearingTimer = 0.3f;
            }
            boxAppearingTimer -= Time.deltaTime;
            if(boxAppearingTimer < 0)
            {
                enemyAttackBox.SetActive(false);
            }
            Vector2 attackPosition = transform.position;
            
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
            // Leaving Attacking refills the timer and hides the box, so the next attack fires on
            // the first Attacking frame.
            timer = attackInterval;
            enemyAttackBox.SetActive(false);
        }
        
    }
}

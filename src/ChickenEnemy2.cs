/*
 * Chicken enemy built on EnemyBehaviour2. It sets its distances, health and attack timing, and
 * runs the base Update only after initialHitGround is set. Its AttackState override adds a timer
 * that fires the attack animation and sound. Between attacks it shows an angry idle pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChickenEnemy2 : EnemyBehaviour2
{
    public GameObject attackBox;
    private float attackTimer;
    private float attackDuration;
    private bool attackState;
    private float waitTime = 3.0f;

       
    protected override void Start()
    {
        base.Start();
        attackBox.transform.position = transform.position;
        chaseDis = 7;
        attackDis = 2;
        enemyHealth = 3;
        attackInterval = 3.0f;
        attackDuration = 2.0f;
        attackTimer = attackInterval;
    }


    protected override void Update()
    {

        // Each press of T lowers enemyHealth by one.
        if (Input.GetKeyDown(KeyCode.T))
            enemyHealth--;

        if (initialHitGround)
        {

            base.Update();

            if (eState == EnemyState.Patrol)
            {
                // Being in Patrol refills the timer, so an attack starts on the first Attack
                // frame.
                attackTimer = attackInterval;
            }

        }

    }
    /// <summary>
    /// When run as a coroutine, this hides attackBox after the given number of seconds.
    /// </summary>
    IEnumerator StallAttackAnim(float timer)
    {
        yield return new WaitForSeconds(timer);
        attackBox.SetActive(false);
        yield return 0;

    }
    protected override void AttackState()
    {
        base.AttackState();
        if (eState == EnemyState.Attack)
        {
            attackTimer += Time.deltaTime;

            // With interval 3 and duration 2, the timer passes 3 s, the inner check (under 5 s)
            // holds at normal frame times, the attack plays, and the timer resets to 0. Attacks
            // therefore repeat every 3 s.
            if (attackTimer >= attackInterval)
            {
                if (attackTimer < attackInterval + attackDuration)
                {
                    audio.GetAudio(audio.EnemyAudio, "ChickenAttack", transform);       //Chicken Attack Audio
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", true);
                    anim.SetBool("Chasing", false);
                    anim.SetBool("IdleAngry", false);
                    anim.SetBool("Hit", false);
                    attackTimer = 0;
                }
            }
            else
            {
                anim.SetBool("Attack", false);
                anim.SetBool("IdleAngry", true);
                anim.SetBool("Hit", false);
            }
        }
        else if (eState == EnemyState.Patrol)
        {
            attackTimer = attackInterval;
        }
    }
}

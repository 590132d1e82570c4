/*
 * Builds on BaseEnemyBehaviour. It tunes health, speeds and ranges at Start and mirrors health
 * into a child Image fill each frame. While Attacking, it fires a rice projectile every 1.5
 * seconds from one unit to the side it faces.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiceEnemy : BaseEnemyBehaviour{

    public GameObject riceProjectile;
    float timer;
    float attackInterval = 1.5f;
    public float maxHealth;
    public Image healthBar;

    protected override void Start()
    {

        base.Start();
        healthBar = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Health = 2;
        canWalk = true;
        walkSpeed = 1;
        chaseSpeed = 1.5f;
        sightRange = 8;
        attackRange = 6;
        randomTime = 3;
    }

    protected override void Update()
    {
        base.Update();

        // For example, health 1 with maxHealth 2 gives a half-filled bar.
        healthBar.fillAmount = health / maxHealth;

        if (eState == EnemyState.Attacking)
        {

            timer += Time.deltaTime;

            if (timer > attackInterval)
            {
                timer = 0;
                Vector3 pos = Vector3.right;

                //using sprite render to flip the attack point for attacking accordingly to where it is facing
                if(!sr.flipX)
                {
                    pos.x = -1;
                }

                GameObject go = Instantiate(riceProjectile, transform.position + pos, Quaternion.identity);
                go.GetComponent<ProjectileBehaviour>().right = sr.flipX;
            }
        }
        
    }

}

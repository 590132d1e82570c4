using UnityEngine;

/// <summary>
/// Rice enemy that faces the player and fires one projectile whenever the attack window opens.
/// </summary>
public class RiceEnemy2 : EnemyBehaviour2
{
    SpriteRenderer sr;
    public GameObject riceProjectile;

    float attackTimer;
    float attackDuration;
    float timeToHit = 3f;
    float attackAnimDur = 1;

    protected override void Start () {
        base.Start();
        enemyHealth = 3;
        chaseDis = 9;
        attackDis = 5;
        attackInterval = 3;
        attackDuration = 3;
        // Starting at the interval makes the first shot fire in the first frame of Attack.
        attackTimer = attackInterval;
	}
	
	// Update is called once per frame
	protected override void Update () {
        // R is a key that lowers health by one on each press.
        if (Input.GetKeyDown(KeyCode.R))
        {
            enemyHealth--;
        }
        base.Update();

        if (eState == EnemyState.Patrol)
        {
            // While patrolling, the timer is held at the interval so that re-entering Attack fires
            // at once.
            attackTimer = attackInterval;
        }

        if(eState == EnemyState.Attack)
        {
            attackTimer += Time.deltaTime;

            Vector3 addPos = Vector3.right;

            float rightOrLeft = player.transform.position.x - transform.position.x;

            //if the rice enemy is required to go left
            if (rightOrLeft < 0)
            {
                addPos.x = -1;

                //if the scale of the pig is not to the left, its scale will be changed to mirror it
                if (transform.localScale.x < 0)
                {
                    Vector2 vec = transform.localScale;
                    vec.x *= -1;
                    transform.localScale = vec;
                }
            }
            else
            {
                //if the scale of the pig is not to the right, its scale will be changed to mirror it
                if (transform.localScale.x > 0)
                {
                    Vector2 vec = transform.localScale;
                    vec.x *= -1;
                    transform.localScale = vec;
                }
            }

            //if the attack timer is greater than 
            if (attackTimer >= attackInterval)
            {
                //if the overall attack timer is smaller than the required attack interval and the attack duration,  this time the rice enemy will attack
                if (attackTimer < attackInterval + attackDuration)
                {
                    audio.GetAudio(audio.EnemyAudio, "RiceAttack", transform);
                    anim.SetBool("Patrol", false);
                    anim.SetBool("Attack", true);
                    anim.SetBool("Chasing", false);
                    anim.SetBool("IdleAngry", false);

                    //if the direction of the player and the rice enemy is to the right, instantiate a projectile to the right
                    if (rightOrLeft > 0)
                    {

                        // A projectile spawns 1 unit toward the player unless health is exactly 0.
                        if (enemyHealth != 0)
                        {
                            GameObject go = Instantiate(riceProjectile, transform.position + addPos, Quaternion.identity);
                            go.GetComponent<ProjectileBehaviour>().right = true;
                        }
                    }

                    //otherwise, instantiate to the left
                    else
                    {
                        if (enemyHealth != 0)
                        {
                            GameObject go = Instantiate(riceProjectile, transform.position + addPos, Quaternion.identity);
                            go.GetComponent<ProjectileBehaviour>().right = false;
                        }
                    }

                    attackTimer = 0;

                }
            }

            else
            {
                anim.SetBool("Attack", false);
                anim.SetBool("IdleAngry", true);
            }
        }
    }
}

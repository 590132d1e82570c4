/*
 * Passes the player's contact with a pig's child sight triangles to the parent PigEnemy22 through
 * SetState. On enter and on every stay frame, ChasingTriangle asks for Chasing and AttackTriangle
 * asks for Attack.
 */
using UnityEngine;

public class PigSight : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            PigEnemy22 enemyThatHitPlayer = GetComponentInParent<PigEnemy22>();
            if (transform.name == "ChasingTriangle")
            {
                enemyThatHitPlayer.SetState(0);
            }
            else if (transform.name == "AttackTriangle")
            {
                enemyThatHitPlayer.SetState(1);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        // Exits reported while this triangle is inactive are ignored. PigEnemy22 hides both
        // triangles in AttackState and PigDeath.
        if (gameObject.activeInHierarchy)
        {
            if (coll.gameObject.tag == "Player")
            {
                PigEnemy22 enemyThatHitPlayer = GetComponentInParent<PigEnemy22>();
                enemyThatHitPlayer.childCollideWithPlayer = false;
                // SetState(0) runs first, then the triangle-specific call overrides it. Leaving
                // ChasingTriangle ends in Attack, which also aims dir at the player, while leaving
                // AttackTriangle ends in Chasing.
                enemyThatHitPlayer.SetState(0);

                if (transform.name == "ChasingTriangle")
                {
                    enemyThatHitPlayer.SetState(1);
                }
                else if (transform.name == "AttackTriangle")
                {
                    enemyThatHitPlayer.SetState(0);
                }
            }
        }
        
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            PigEnemy22 enemyThatHitPlayer = GetComponentInParent<PigEnemy22>();
            if (transform.name == "ChasingTriangle")
            {
                enemyThatHitPlayer.SetState(0);
            }
            else if (transform.name == "AttackTriangle")
            {
                enemyThatHitPlayer.SetState(1);
            }
        }
    }


}

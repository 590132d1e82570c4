/*
 * When a collider tagged "PigEnemy" enters this trigger, takes one point from its PigEnemy22
 * health, flags it as hit and shakes the camera.
 */
using UnityEngine;

public class PigDamage : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "PigEnemy")
        {
            PigEnemy22 pig = coll.GetComponent<PigEnemy22>();
		    CameraBehaviour camBehav = Camera.main.GetComponent<CameraBehaviour>();
            
            pig.pigHealth -= 1;
            camBehav.ShakeCamera(0.30f, 0.30f);
            pig.pigGotHit = true;

        }
    }
}

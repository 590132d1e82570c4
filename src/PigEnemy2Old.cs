/*
 * Starts with enemyHealth 3; everything else comes from EnemyBehaviour2.
 */
using UnityEngine;

public class PigEnemy2Old : EnemyBehaviour2 {

    protected override void Start()
    {
        base.Start();
        enemyHealth = 3;
    }
    protected override void Update()
    {
        base.Update();
    }
}

/*
 * The four behaviour states that enemy logic switches between.
 */
using UnityEngine;

public enum EnemyState
{
    Patrolling,
    Chasing,
    Attacking,
    Idle
}

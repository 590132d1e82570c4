/*
 * Names the two horizontal facings, left and right.
 */
using UnityEngine;

public enum Direction
{
    LEFT,
    RIGHT
}

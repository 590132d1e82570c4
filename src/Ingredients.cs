/*
 * Asset holding one ingredient's sprite; recipes count it by its asset name.
 */
using UnityEngine;

[CreateAssetMenu]
public class Ingredients : ScriptableObject
{

    public Sprite sprite;  // Ingredients image


}

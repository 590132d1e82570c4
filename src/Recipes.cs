/*
 * Asset pairing a cooking method and cooked sprite with ingredient assets; repeating an ingredient
 * raises its needed count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Recipes : ScriptableObject
{
    public string cookingMethod;
    public Sprite CookedSprite;
    public List<Ingredients> IngredientsList = new List<Ingredients>();


}

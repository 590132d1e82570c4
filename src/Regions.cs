using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RecipeController.RegionSet matches this asset's name against the active scene name.
/// </summary>
[CreateAssetMenu]
public class Regions : ScriptableObject
{
    public List<Recipes> recipeList = new List<Recipes>();  // Contains recipes specific to the area


}

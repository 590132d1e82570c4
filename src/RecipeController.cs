/*
 * Builds a recipe pool from the region that matches the active scene's name and picks a recipe
 * from it. If BossRecipe is set, the assigned recipe is kept instead. The chosen recipe's
 * ingredients become per-kind needed counts, which Inventory uses as pickup caps. RegionSet has to
 * fill the pool before RecipeSelection picks from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu]
public class RecipeController : ScriptableObject
{
    [Space(10)]
    public bool BossRecipe;

    [Space(10)]
    public Recipes playerRecipe;
    [Header("Current Recipe Ingredients")]
    public int riceNeeded;
    public int noodlesNeeded;

    public int chickenNeeded;
    public int porkNeeded;

    public List<Recipes> currRecipe = new List<Recipes>(); // current region recipes

    public List<Regions> regionList = new List<Regions>();

    public void RegionSet()
    {
        Scene currentRegion = SceneManager.GetActiveScene();

        for (int i = 0; i < regionList.Count; i++)
        { 
            // The first region whose name appears in the scene name wins; for example, region
            // "China" would match scene "China_Level1".
            if (currentRegion.name.Contains(regionList[i].name))
            {
                for (int j = 0; j < regionList[i].recipeList.Count; j++)
                {
                    // Recipes are appended, so calling this twice without clearing doubles the
                    // entries and their chance of being picked.
                    currRecipe.Add(regionList[i].recipeList[j]);
                }
                break;
            }
        }

    }

    public void RecipeSelection()
    {
        if(BossRecipe == false)
        {
            // Selects Random recipe the player needs to make
            int index = Random.Range(0, currRecipe.Count);
            // Range's integer upper bound is exclusive, so index runs from 0 to Count − 1; an
            // empty pool makes this lookup throw.
            playerRecipe = currRecipe[index];
        }

        // Reset the number of ingredients needed
        riceNeeded = 0;
        noodlesNeeded = 0;
        porkNeeded = 0;
        chickenNeeded = 0;

        if (playerRecipe != null)
        {
            // Determines how many of each ingredient the player will need for the recipe
            foreach (var ingredient in playerRecipe.IngredientsList)
            {
                // Each ingredient adds one by asset name, so [Rice, Rice, Pork] gives rice 2 and
                // pork 1; other names are ignored.
                switch (ingredient.name)
                {
                    case "Rice": riceNeeded++; break;
                    case "Noodles": noodlesNeeded++; break;
                    case "Chicken": chickenNeeded++; break;
                    case "Pork": porkNeeded++; break;
                }
            }
        }
    }

    /// <summary>
    /// Zeroes the needs and empties the pool, but leaves playerRecipe as it was.
    /// </summary>
    public void ClearPlayerRecipe()
    {
        riceNeeded = 0;
        noodlesNeeded = 0;
        chickenNeeded = 0;
        porkNeeded = 0;
        currRecipe.Clear();
    }
}

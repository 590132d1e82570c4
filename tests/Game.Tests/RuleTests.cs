/*
 * Tests recipe selection, inventory pickups and objects kept across loads by building assets in
 * code rather than loading the game's scenes. Asset makes a named ScriptableObject, and Recipe and
 * Region nest these into the lists the controller reads. Open registers a scene with an optional
 * build action and plays it, so the active scene has that name. Each test then calls controller or
 * inventory methods directly and asserts on counts and references.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules that need no scene: recipes, the inventory, and the objects kept across loads.
/// </summary>
public class RuleTests
{
    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        // CreateInstance is used instead of the constructor; names matter because ingredient
        // counts and region matching in these tests go by name.
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static Recipes Recipe(string name, params string[] ingredients)
    {
        var recipe = Asset<Recipes>(name);
        // Each name becomes a separate Ingredients asset, so repeated names give distinct assets
        // that are still counted together by name.
        recipe.IngredientsList.AddRange(ingredients.Select(Asset<Ingredients>));
        return recipe;
    }

    static Regions Region(string name, params Recipes[] recipes)
    {
        var region = Asset<Regions>(name);
        region.recipeList.AddRange(recipes);
        return region;
    }

    static void Open(string scene, System.Action build = null)
    {
        // Without a build action an empty one is registered, so the scene opens with no objects.
        Engine.AddScene(scene, build ?? (() => { }));
        Engine.Play(scene);
    }

    [Fact]
    public void RegionIsMatchedFromTheSceneNameAndTheFirstMatchWins()
    {
        // "ChinaTutorial" contains both "China" and "Chin" but not "Japan"; China is listed before
        // Chin, so dumplings alone end up in currRecipe.
        Open("ChinaTutorial");
        var rc = Asset<RecipeController>("rc");
        Recipes dumplings = Recipe("Dumplings"), ramen = Recipe("Ramen"), congee = Recipe("Congee");
        rc.regionList.AddRange(new[] { Region("Japan", ramen), Region("China", dumplings), Region("Chin", congee) });

        rc.RegionSet();

        Assert.Equal(new[] { dumplings }, rc.currRecipe);
    }

    [Fact]
    public void SelectionPicksFromTheRegionAndCountsByIngredientName()
    {
        var rc = Asset<RecipeController>("rc");
        var friedRice = Recipe("Fried Rice", "Rice", "Rice", "Pork", "Tofu");
        rc.currRecipe.Add(friedRice);
        // noodlesNeeded starts at 5 to show that selection resets every count: Rice twice gives 2,
        // Pork gives 1, and Tofu matches none of the four.
        rc.noodlesNeeded = 5;

        rc.RecipeSelection();

        Assert.Same(friedRice, rc.playerRecipe);
        Assert.Equal((2, 0, 0, 1), (rc.riceNeeded, rc.noodlesNeeded, rc.chickenNeeded, rc.porkNeeded));
    }

    [Fact]
    public void SelectionIsRandomAmongTheRegionsRecipes()
    {
        var rc = Asset<RecipeController>("rc");
        rc.currRecipe.AddRange(new[] { Recipe("A", "Rice"), Recipe("B", "Chicken") });

        // 100 picks from two recipes; under an even pick, the chance of missing one is 2 ×
        // 0.5^100, so both names are expected.
        var picked = Enumerable.Range(0, 100).Select(_ => { rc.RecipeSelection(); return rc.playerRecipe.name; }).Distinct();

        Assert.Equal(new[] { "A", "B" }, picked.OrderBy(n => n));
    }

    [Fact]
    public void BossRecipeIsKeptAndClearingLeavesTheRecipe()
    {
        var rc = Asset<RecipeController>("rc");
        var duck = Recipe("Peking Duck", "Chicken", "Noodles", "Noodles");
        // With BossRecipe true, the preset recipe is kept and currRecipe ignored, yet its
        // ingredients are still counted: Noodles 2, Chicken 1.
        rc.BossRecipe = true;
        rc.playerRecipe = duck;
        rc.currRecipe.Add(Recipe("Other", "Rice"));

        rc.RecipeSelection();
        Assert.Same(duck, rc.playerRecipe);
        Assert.Equal((0, 2, 1, 0), (rc.riceNeeded, rc.noodlesNeeded, rc.chickenNeeded, rc.porkNeeded));

        // Clearing empties currRecipe and zeroes the counts, but playerRecipe stays set.
        rc.ClearPlayerRecipe();
        Assert.Same(duck, rc.playerRecipe);
        Assert.Empty(rc.currRecipe);
        Assert.Equal((0, 0, 0, 0), (rc.riceNeeded, rc.noodlesNeeded, rc.chickenNeeded, rc.porkNeeded));
    }

    static Collider2D Pickup(string tag)
    {
        // Pickups are told apart by tag; the name is set to the tag as well.
        var go = new GameObject(tag) { tag = tag };
        return go.AddComponent<BoxCollider2D>();
    }

    [Fact]
    public void PickupsCountUpToTheRecipesNeedAndOthersAreIgnored()
    {
        Open("Field");
        var rc = Asset<RecipeController>("rc");
        rc.currRecipe.Add(Recipe("All", "Rice", "Noodles", "Chicken", "Pork"));
        rc.RecipeSelection();
        var inv = Asset<Inventory>("inv");
        inv.rc = rc;
        // One pickup of each kind is taken and destroyed; the second rice goes past the needed
        // count of 1 and Coin matches no tag, so both survive.
        var taken = new[] { "ChinaChickenIngredient", "ChinaPigIngredient", "ChinaNoodleIngredient", "ChinaRiceIngredient" }.Select(Pickup).ToList();
        var extra = Pickup("ChinaRiceIngredient");
        var other = Pickup("Coin");

        taken.Concat(new[] { extra, other }).ToList().ForEach(inv.IncreaseIngredient);
        // Destroy takes effect at the end of a frame, so a step is needed before the null checks.
        Engine.Step();

        Assert.Equal((1, 1, 1, 1), (inv.riceHeld, inv.noodlesHeld, inv.chickenHeld, inv.porkHeld));
        Assert.All(taken, c => Assert.True(c == null));
        // Unity's bool conversion is true only while the object is not destroyed.
        Assert.True(extra && other);

        inv.Reset();
        Assert.Equal((0, 0, 0, 0), (inv.riceHeld, inv.noodlesHeld, inv.chickenHeld, inv.porkHeld));
    }

    [Fact]
    public void InventoryFindsARecipeControllerWhenNoneIsAssigned()
    {
        // The controller is created first so the new inventory has one to find.
        var rc = Asset<RecipeController>("rc");
        Assert.NotNull(Asset<Inventory>("inv").rc);
    }

    [Fact]
    public void FirstManagerAndCheckerSurviveALoadAndALaterCopyDestroysItself()
    {
        // After Menu is reloaded and a frame stepped, exactly one manager and one checker must
        // exist, and each must be the original.
        Open("Menu", () =>
        {
            var manager = new GameObject("Game Manager").AddComponent<GameManager>();
            manager.rc = Asset<RecipeController>("rc");
            manager.rc.currRecipe.Add(Recipe("Any", "Rice"));
            new GameObject("First Boot Checker").AddComponent<FirstBootChecker>();
        });
        var first = Object.FindObjectOfType<GameManager>();
        var checker = Object.FindObjectOfType<FirstBootChecker>();

        SceneManager.LoadScene("Menu");
        Engine.Step();

        Assert.Same(first, Resources.FindObjectsOfTypeAll<GameManager>().Single());
        Assert.Same(checker, Resources.FindObjectsOfTypeAll<FirstBootChecker>().Single());
    }
}

/*
 * Tests drive the kitchen round of the China scene: pressing X dismisses the instructions and
 * starts the clock, number keys act as cheats, and Put moves the player into the delivery box or
 * away. Round, Tasks and Clock each look up a component on the "Kitchen" object on every access,
 * so they read the current one after a scene reload. Serve cheats ingredients, submits them and
 * waits out the cooking; Drain runs down the countdown until the chef's anger rises.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The recipes, the kitchen round, its timer and the chef's anger, the pause menu and game over,
/// the kitchen boundary and the teleport.
/// </summary>
public class KitchenTests : Playing
{
    static BaseCampController Round
    {
        // A fresh Find on every access, so a reload such as Try Again does not leave a stale
        // reference.
        get { return Find<BaseCampController>("Kitchen"); }
    }

    static Tasklist Tasks
    {
        get { return Find<Tasklist>("Kitchen"); }
    }

    static Timer Clock
    {
        get { return Find<Timer>("Kitchen"); }
    }

    /// <summary>
    /// Cheats one of each ingredient three times, enough for any recipe, and walks into the box.
    /// </summary>
    void Serve()
    {
        Play("press Alpha1", "press Alpha1", "press Alpha1");
        // x -8 is inside the delivery box.
        Put(-8);
        Play("wait 2.8");
        // After 2.8 s cooking is under way: every prop is in use and every particle is on.
        Assert.True(Tasks.Props.All(p => p.GetBool("InUse")) && Tasks.CookingParticles.All(p => p.activeSelf));
        Play("wait 0.7");
        // After 3.5 s in all the player is moved to x -4 and one more tick runs.
        Put(-4);
        Play("wait 0.1");
    }

    /// <summary>
    /// Drains the countdown with cheat 3, ten seconds a press, until it is below a time or the
    /// chef's anger rises; one limit's worth at most.
    /// </summary>
    void Drain(float below = 1)
    {
        // The anger before draining; a change in it stops the loop.
        int anger = Round.anger;
        // Seven presses are 70 s, more than one 61 s countdown; for example with 59 s left, five
        // presses reach 9 and Drain(10) stops there.
        for (int i = 0; i < 7 && Round.anger == anger && Clock.timer >= below; i++)
        {
            Play("press Alpha3");
        }
    }

    [Fact]
    public void GameManagerIsKeptAndSetsUpTheRegionsRecipes()
    {
        Play("scene ChinaTutorial", "wait 0.1");
        var manager = Object.FindObjectOfType<GameManager>();
        // Six recipes are set up for the tutorial scene, and the player's recipe comes from the
        // first region.
        Assert.Equal(6, Assets.Recipes.currRecipe.Count);
        Assert.Contains(Assets.Recipes.playerRecipe, Assets.Recipes.regionList[0].recipeList);
        // Loading China directly keeps the same manager instance.
        SceneManager.LoadScene("China");
        Play("wait 0.1");
        Assert.Same(manager, Object.FindObjectOfType<GameManager>());
        Assert.False(manager.BossServed);
        // Five scores mark the boss as served.
        Enumerable.Range(0, 5).ToList().ForEach(_ => manager.AddScore());
        Play("wait 0.1");
        Assert.True(manager.BossServed);
    }

    [Fact]
    public void FiveServedCustomersLightTheStarsAndWin()
    {
        Play("scene China", "wait 0.5");
        // Until X is pressed the clock is paused behind the instructions.
        Assert.True(Clock.timePaused && Find("Instructions").activeSelf);
        Play("press X");
        Assert.True(!Clock.timePaused && !Find("Instructions").activeSelf && Find("Progress Board").activeSelf);
        Serve();
        // One serve raises the level to 2 and plays the bell, cooking and star clips once each.
        Assert.Equal((2, 1, 1, 1), (Round.level, Count("clip Bell"), Count("clip Cooking"), Count("clip StarEffect")));
        Assert.True(Find("Star 1").activeSelf && !Find("Star 2").activeSelf);
        Assert.True(Tasks.CustomerFull[0].GetBool("IsFull") && Tasks.CookingParticles.All(p => !p.activeSelf));
        // The second customer's bubble replaces the first.
        Assert.True(Find("Customer Bubble 2").activeSelf && !Find("Customer Bubble 1").activeSelf);
        Serve();
        Serve();
        Serve();
        Serve();
        Assert.True(Round.Stars.All(s => s.activeSelf));
        Assert.Equal("China", SceneManager.GetActiveScene().name);
        // The Win scene loads only after a 3 s delay.
        Play("wait 3");
        Assert.Equal("Win", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChefAndUiTickOnlyTheHeldIngredientsAndAPartialSubmitDoesNotCook()
    {
        // A single Alpha1 press here leaves two of the recipe's ingredients ticked.
        Play("scene China", "wait 0.5", "press X", "press Alpha1");
        Assert.Equal(Assets.Recipes.playerRecipe.IngredientsList.Select(i => i.sprite), Tasks.IngredientNeeded.Select(n => n.sprite));
        Assert.Equal(2, Tasks.IngredientFeedback.Count(f => f.sprite == Tasks.Tick));
        Assert.Equal(2, Tasks.UI_Feedback.Count(f => f.enabled));
        Put(-8);
        Play("wait 1");
        // With only two ingredients held, the submit counts two and rings the bell, but nothing
        // cooks.
        Assert.Equal((2, 2), (Tasks.IngredientSubmitted, Tasks.SpeechBubble.Count(b => b.activeSelf)));
        Assert.Equal((1, 0), (Count("clip Bell"), Count("clip Cooking")));
    }

    [Fact]
    public void EachLevelHasLessTime()
    {
        Play("scene China", "wait 0.5", "press X", "press Alpha2");
        // Alpha2 restarts the countdown at 61 on level 1.
        Assert.Equal(61, Clock.timer, 0);
        Serve();
        Assert.Equal(1, Count("clip level2"));
        Play("press Alpha2");
        // On level 2 it restarts at 56, five seconds less.
        Assert.Equal(56, Clock.timer, 0);
    }

    [Fact]
    public void TimerCountsDownTurnsRedAndAngersTheChefWhenItRunsOut()
    {
        Play("scene China", "wait 0.5", "press X", "wait 1");
        Assert.Equal(("0:59", Color.black), (Find<Text>("Timer Text").text, Find<Text>("Timer Text").color));
        Assert.Equal(1, Count("clip level1"));
        // x 30 is outside the kitchen, so the player is sent back on the anger.
        Put(30, 2.28f);
        Drain(10);
        Assert.Equal(Color.red, Find<Text>("Timer Text").color);
        Drain();
        Assert.True(Find("Anger 1").activeSelf && Find("UI Anger 1").activeSelf && Find("Anger Transition").activeSelf);
        Play("wait 2.1");
        Assert.Equal((1, "AngryChef_Angry"), (Count("clip Argh"), Tasks.AngryChef.currentState));
        // After the anger the player is back at (0, 1.28, 0) and the camera uses the kitchen
        // bounds.
        Assert.Equal(new Vector3(0, 1.28f, 0), Player.transform.position);
        Assert.Equal("Kitchen Min", Camera.main.GetComponent<CameraBehaviour>().minPos.name);
    }

    [Fact]
    public void ThirdAngerIsGameOverAndTryAgainReloadsTheLevel()
    {
        Play("scene China", "wait 0.5", "press X");
        Drain();
        Play("wait 2.1");
        Drain();
        Play("wait 2.1");
        Drain();
        // The third anger shows game over 1.6 s later and stops time.
        Play("wait 1.6");
        Assert.True(Find("Game Over Screen").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Play("press Escape");
        // During game over Escape does not open the pause panel.
        Assert.True(Time.timeScale == 0 && !Find("Pause Panel").activeSelf);
        Play("click Try Again", "wait 0.1");
        Assert.Equal("China", SceneManager.GetActiveScene().name);
        // Try Again reloads China with the anger at 0.
        Assert.Equal(0, Round.anger);
        Assert.False(Find("Game Over Screen").activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play("scene China", "wait 0.5", "press Escape", "hold RightArrow", "wait 0.5");
        Assert.True(Find("Pause Panel").activeSelf);
        // While paused, holding RightArrow leaves the player at x 0.
        Assert.Equal((0, 0), (Time.timeScale, Player.transform.position.x));
        Play("press Escape", "wait 0.5");
        Assert.False(Find("Pause Panel").activeSelf);
        Assert.True(Time.timeScale == 1 && Player.transform.position.x > 0);
    }

    [Fact]
    public void PauseQuitAsksNoReturnsYesLoadsTheMenu()
    {
        Play("scene China", "wait 0.5", "press Escape", "click Quit");
        Assert.True(Find("Confirm Quit Panel").activeSelf && !Find("Pause Panel").activeSelf);
        Play("click No");
        Assert.True(Find("Pause Panel").activeSelf && !Find("Confirm Quit Panel").activeSelf);
        Play("click Resume");
        Assert.False(Find("Pause Panel").activeSelf);
        Play("press Escape", "click Quit", "click Yes");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Leaving for the menu restores a time scale of 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void InsideTheKitchenTheOverlayFadesOutAndTheProgressHides()
    {
        Play("scene China", "wait 0.5");
        var overlay = Find<CanvasGroup>("External Overlay");
        Put(20, 2.28f);
        Play("wait 0.5");
        // At x 20, outside, the overlay is fully shown.
        Assert.Equal(1, overlay.alpha);
        Assert.True(Find("UI Progress").activeSelf);
        Put(0);
        Play("wait 0.2");
        // 0.2 s inside, the overlay is mid-fade.
        Assert.InRange(overlay.alpha, 0.1f, 0.9f);
        Play("wait 0.4", "press Space", "wait 0.8");
        // By then it has faded fully and the progress UI is hidden.
        Assert.Equal(0, overlay.alpha);
        Assert.False(Find("UI Progress").activeSelf);
    }

    [Fact]
    public void XOnThePadTeleportsToTheKitchenAfterTheDelay()
    {
        Play("scene China", "wait 0.5", "press X");
        Put(16, 2.28f);
        Play("wait 0.1");
        // The player goes first to x 16, then onto the pad at x 20.
        Put(20, 2.28f);
        Play("wait 0.1", "press X", "wait 0.5");
        // Half a second after X the player has not moved yet; by 1.1 s it is back at the kitchen
        // start.
        Assert.Equal(20, Player.transform.position.x);
        Play("wait 0.6");
        Assert.Equal(new Vector3(0, 1.28f, 0), Player.transform.position);
        Assert.Equal("Kitchen Min", Camera.main.GetComponent<CameraBehaviour>().minPos.name);
    }

    [Fact]
    public void XOffThePadDoesNothing()
    {
        Play("scene China", "wait 0.5");
        Put(24, 2.28f);
        // At x 24, off the pad, X leaves the player where it was.
        Play("press X", "wait 1.5");
        Assert.Equal(24, Player.transform.position.x);
    }

    [Fact]
    public void CheatsRestartTheCountdownAndReturnToTheKitchen()
    {
        Play("scene China", "wait 0.5", "press X", "wait 2");
        Put(30, 2.28f);
        // Alpha2 restarts the countdown and Alpha4 returns the player to the kitchen start.
        Play("press Alpha2", "press Alpha4");
        Assert.Equal(61, Clock.timer, 0);
        Assert.Equal(new Vector3(0, 1.28f, 0), Player.transform.position);
    }
}

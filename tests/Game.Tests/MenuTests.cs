/*
 * Drives the menu scenes with Play commands and asserts on scene names, image alphas, the selected
 * UI object and counts of printed lines. Each test loads a scene with a "scene" command. It then
 * alternates waits, presses or clicks with assertions, so each outcome depends on the waits adding
 * up past the timings the scene scripts use. Several tests set FirstBootChecker.FirstBoot before
 * playing, because the cutscene and the tutorial exit take a different path when it is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The logo, the main menu, the cutscenes, the first boot and the skip.
/// </summary>
public class MenuTests : Playing
{
    /// <summary>
    /// Read fresh on each access, so an assertion sees whichever scene the last command loaded.
    /// </summary>
    static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// Reads the CanvasRenderer's alpha, not the Image colour, so it follows fades applied to the
    /// renderer; a name that matches no object throws a null reference.
    /// </summary>
    static float Alpha(string image)
    {
        return Find<Image>(image).canvasRenderer.GetAlpha();
    }

    [Fact]
    public void LogosFadeInTurnAndJumpSkipsOnceTheSecondShows()
    {
        // At 1.1 seconds the first logo is fully in and the second is still invisible.
        Play("scene Logo", "wait 1.1");
        Assert.Equal((1f, 0f), (Alpha("MireRel Logo"), Alpha("Team Logo")));
        // Space while only the first logo shows must not skip: two seconds later the scene is
        // still Logo.
        Play("press Space", "wait 2");
        Assert.Equal("Logo", Scene);
        // By 3.1 seconds the logos have swapped, and from then on Space goes straight to MainMenu.
        Play("wait 1.1");
        Assert.Equal((0f, 1f), (Alpha("MireRel Logo"), Alpha("Team Logo")));
        Play("press Space");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void LogosEndOnTheControllerScreenAndTheMenu()
    {
        // With no input, at 7.1 seconds the team logo is gone and the controller image is fully
        // shown; one second later the menu loads.
        Play("scene Logo", "wait 7.1");
        Assert.Equal((0f, 1f), (Alpha("Team Logo"), Alpha("Controller")));
        Play("wait 1");
        Assert.Equal("MainMenu", Scene);
    }

    static string Selected
    {
        // The null-conditional makes an empty selection give null instead of throwing.
        get { return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name; }
    }

    [Fact]
    public void MenuPanelsOpenAndCloseWithTheSelectionRestoredAndHovered()
    {
        // The hover count comes from printed lines ending in "] clip Hover", so the first
        // selection of Start must print it exactly once.
        Play("scene MainMenu", "wait 0.1");
        Assert.Equal(("Start", 1), (Selected, Count("clip Hover")));
        // Opening a panel hides the main panel and moves the selection to that panel's Back
        // button.
        Play("click How To Play", "wait 0.1");
        Assert.True(Find("How To Play Panel").activeSelf && !Find("Main Menu Panel").activeSelf);
        Assert.Equal("How To Play Back", Selected);
        Play("click How To Play Back", "click Credits");
        Assert.True(Find("Credits Panel").activeSelf);
        // Closing a panel gives the selection back to Start.
        Play("click Credits Back", "wait 0.1");
        Assert.True(Find("Main Menu Panel").activeSelf && !Find("Credits Panel").activeSelf);
        Assert.Equal("Start", Selected);

        // The count is taken first because earlier selections already printed hover lines;
        // clearing the selection must lead to Start being reselected within 0.1 seconds with
        // exactly one more hover.
        int hovered = Count("clip Hover");
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        Play("wait 0.1");
        Assert.Equal(("Start", hovered + 1), (Selected, Count("clip Hover")));
    }

    [Fact]
    public void QuitAsksNoReturnsYesQuits()
    {
        // Quit preselects Yes; No returns to the main panel without a quit request, and only Yes
        // sets QuitRequested and prints one Application.Quit line.
        Play("scene MainMenu", "wait 0.1", "click Quit");
        Assert.True(Find("Confirm Quit Panel").activeSelf);
        Assert.Equal("Yes", Selected);
        Play("click No");
        Assert.True(Find("Main Menu Panel").activeSelf && !Find("Confirm Quit Panel").activeSelf);
        Assert.False(Engine.QuitRequested);
        Play("click Quit", "click Yes");
        Assert.True(Engine.QuitRequested);
        Assert.Equal(1, Count("Application.Quit"));
    }

    [Fact]
    public void StartLoadsTheIntro()
    {
        Play("scene MainMenu", "wait 0.1", "click Start");
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void CutsceneStepsThroughItsImagesAndLoadsTheNextScene()
    {
        // With FirstBoot true each image lasts three seconds: 3.1 s shows the second image, 6.1 s
        // the third, and 9.1 s has loaded ChinaTutorial.
        FirstBootChecker.FirstBoot = true;
        Play("scene Intro", "wait 3.1");
        Assert.Equal("Intro 2", Find<SpriteRenderer>("Cutscene").sprite.name);
        Play("wait 3");
        Assert.Equal("Intro 3", Find<SpriteRenderer>("Cutscene").sprite.name);
        Play("wait 3");
        Assert.Equal("ChinaTutorial", Scene);
    }

    [Fact]
    public void AnyKeySkipsACutscene()
    {
        FirstBootChecker.FirstBoot = true;
        Play("scene Win", "wait 0.5", "press X");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void OnceTheGameIsEnteredTheFrameCountAlsoStepsTheCutscene()
    {
        // With FirstBoot false, 3.05 seconds already reaches currScene 2, and a single X press
        // then loads ChinaTutorial.
        FirstBootChecker.FirstBoot = false;
        Play("scene Intro", "wait 3.05");
        Assert.Equal(2, Find<CutsceneManager>("Cutscene").currScene);
        Play("press X");
        Assert.Equal("ChinaTutorial", Scene);
    }

    [Fact]
    public void FirstBootIsKeptAcrossScenesAndTheTutorialExitFadesIntoTheLevel()
    {
        // Start then X leaves the intro; FirstBoot is still true and only one FirstBootChecker
        // exists after the load.
        Play("scene MainMenu", "wait 0.1", "click Start", "press X");
        Assert.True(FirstBootChecker.FirstBoot);
        Assert.Single(Resources.FindObjectsOfTypeAll<FirstBootChecker>());
        // At x 49 a fade begins: one second on, the Fade Canvas alpha is between 0.5 and 0.99 and
        // the scene is unchanged; a second later China is loaded and FirstBoot is false.
        Put(49);
        Play("wait 1");
        Assert.InRange(Find<CanvasGroup>("Fade Canvas").alpha, 0.5f, 0.99f);
        Assert.Equal("ChinaTutorial", Scene);
        Play("wait 1");
        Assert.Equal("China", Scene);
        Assert.False(FirstBootChecker.FirstBoot);
    }

    [Fact]
    public void AfterTheFirstVisitTheTutorialExitIsSkippedAtOnce()
    {
        // After China has been loaded once, ChinaTutorial gives way to China within 0.1 seconds,
        // far shorter than the two-second fade.
        Play("scene MainMenu", "wait 0.1", "click Start", "press X");
        SceneManager.LoadScene("China");
        Play("wait 0.1");
        SceneManager.LoadScene("ChinaTutorial");
        Play("wait 0.1");
        Assert.Equal("China", Scene);
    }

    [Fact]
    public void KeyZeroSkipsToTheFinal()
    {
        Play("scene ChinaTutorial", "wait 0.2", "press Alpha0");
        Assert.Equal("Final", Scene);
    }
}

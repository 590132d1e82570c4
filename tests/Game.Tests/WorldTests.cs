/*
 * Checks world objects in the tutorial and level scenes by reading sprite alphas, positions,
 * object counts and MeshRenderer state after timed commands. It also checks what the Tiled2Unity
 * runtime prints. Put places the player on or next to the object under test, and the waits are
 * chosen to fall either side of its fade, shake, break or respawn timing. Logged swaps Console.Out
 * for a StringWriter around Play and restores it in finally, so import output is captured even
 * when a command throws.
 */
using System;
using System.IO;
using Tiled2Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The signboard, the breaking platform, the scrolling background, the effects that clean up,
/// and the Tiled map's runtime.
/// </summary>
public class WorldTests : Playing
{
    /// <summary>
    /// Rest position of the breaking platform and of the copy that replaces it; positions are
    /// compared exactly.
    /// </summary>
    static readonly Vector3 PlatformRest = new Vector3(22, 2.25f, 0);

    /// <summary>
    /// Unlike the menu's alpha, this one reads the SpriteRenderer colour.
    /// </summary>
    static float Alpha(string sprite)
    {
        return Find<SpriteRenderer>(sprite).color.a;
    }

    static int Backgrounds
    {
        // FindObjectsOfTypeAll also finds inactive objects, so the count covers the original and
        // every clone.
        get { return Resources.FindObjectsOfTypeAll<ScrollingBackground>().Length; }
    }

    static MeshRenderer Lantern
    {
        get { return Find<MeshRenderer>("Lantern"); }
    }

    /// <summary>
    /// Plays the commands and returns what Tiled2Unity wrote to the console meanwhile.
    /// </summary>
    string Logged(params string[] commands)
    {
        // Saved so the finally block can restore it; otherwise later Console output would go into
        // this StringWriter.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Play(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void SignboardFadesInWhenThePlayerWalksUp()
    {
        // Both start invisible; one second walking right plus half a second brings both to full
        // alpha.
        Play("scene ChinaTutorial", "wait 0.2");
        Assert.Equal((0f, 0f), (Alpha("Signboard"), Alpha("Sign Text")));
        Play("hold RightArrow", "wait 1", "release RightArrow", "wait 0.5");
        Assert.Equal(1, Alpha("Signboard"), 3);
        Assert.Equal(1, Alpha("Sign Text"), 3);
    }

    [Fact]
    public void SignboardFadesOutWhenThePlayerLeaves()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        // After a very short stay at x 4 the board must be back to exactly 0 after 0.5 s, and
        // after a half-second stay it must fade fully out too.
        Put(4);
        Play("wait 0.0167");
        Put(0);
        Play("wait 0.5");
        Assert.Equal(0, Alpha("Signboard"));
        Put(4);
        Play("wait 0.5");
        Put(0);
        Play("wait 0.5");
        Assert.Equal(0, Alpha("Signboard"), 3);
        Assert.Equal(0, Alpha("Sign Text"), 3);
    }

    [Fact]
    public void StandingOnTheBreakingPlatformShakesAndBreaksItAndAHiddenCopyReturns()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        var platform = Find("Breaking Platform");
        // Standing at y 3.78: still at rest at 0.9 s, shaking at 1.2 s, destroyed by 1.7 s with a
        // hidden, non-solid clone at rest; the player drops to 1.28, and 3 s later the clone is
        // shown and solid.
        Put(22, 3.78f);
        Play("wait 0.9");
        Assert.Equal(PlatformRest, platform.transform.position);
        Play("wait 0.3");
        Assert.NotEqual(PlatformRest, platform.transform.position);
        Play("wait 0.5");
        Assert.True(platform == null);
        var copy = Find("Breaking Platform(Clone)");
        Assert.Equal(PlatformRest, copy.transform.position);
        Assert.False(copy.GetComponent<SpriteRenderer>().enabled || copy.GetComponent<BoxCollider2D>().enabled);
        Play("wait 1");
        Assert.Equal(1.28f, Player.transform.position.y, 2);
        Play("wait 2");
        Assert.True(copy.GetComponent<SpriteRenderer>().enabled && copy.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void SteppingOffBeforeTheBreakRestartsTheCountdown()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        // 0.7 s on, 0.2 s off, then 0.7 s on would total 1.4 s, past the shake seen at 1.2 s, so
        // rest here means the countdown restarted.
        Put(22, 3.78f);
        Play("wait 0.7");
        Put(18);
        Play("wait 0.2");
        Put(22, 3.78f);
        Play("wait 0.7");
        Assert.Equal(PlatformRest, Find("Breaking Platform").transform.position);
    }

    [Fact]
    public void ReturnedCopyCountsDownAfreshBeforeItBreaks()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        Put(22, 3.78f);
        // 4.2 s covers the break and the copy's return; the copy then holds the player at y 3.78
        // for 0.9 s and is gone by 1.7 s.
        Play("wait 4.2");
        var copy = Find("Breaking Platform(Clone)");
        Put(22, 3.78f);
        Play("wait 0.9");
        Assert.Equal(PlatformRest, copy.transform.position);
        Assert.Equal(3.78f, Player.transform.position.y, 2);
        Play("wait 0.8");
        Assert.True(copy == null);
    }

    [Fact]
    public void BackgroundDriftsAgainstTheRunAndClonesAtItsRightEdge()
    {
        // After 2.5 s running right, the background's x is -0.1 times the player's x and its clone
        // sits 20 units further right.
        Play("scene ChinaTutorial", "hold RightArrow", "wait 2.5");
        var background = Find("Background").transform.position;
        Assert.Equal(-0.1 * Player.transform.position.x, background.x, 0.005);
        Assert.Equal(20, Find("Background(Clone)").transform.position.x - background.x, 0.001);
    }

    [Fact]
    public void BackgroundClonesOnlyWithThePlayerAQuarterToAHalfWidthOffCentre()
    {
        // With a 20-unit width, x 4 and -4 are under a quarter width and 10.6 is over a half, so
        // none clones; -7 is in range and clones to x -20, y 4.
        Play("scene ChinaTutorial", "wait 0.2");
        Put(4);
        Play("wait 0.2");
        Put(10.6f);
        Play("wait 0.2");
        Put(-4);
        Play("wait 0.2");
        Assert.Equal(1, Backgrounds);
        Put(-7);
        Play("wait 0.2");
        Assert.Equal(new Vector3(-20, 4, 0), Find("Background(Clone)").transform.position);
        Assert.Equal(2, Backgrounds);
    }

    [Fact]
    public void BackgroundCloneDoesNotCloneBackOverItsOriginal()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        // Moving from 7 to 14 leaves the count at 2, so the clone made at 7 adds no copy back over
        // the original.
        Put(7);
        Play("wait 0.2");
        Put(14);
        Play("wait 0.2");
        Assert.Equal(2, Backgrounds);
    }

    [Fact]
    public void EnemyExplosionDestroysItselfWhenItsParticlesAreDone()
    {
        Play("scene Final", "wait 1");
        var rice = Find("Rice");
        // Two punches from 1.6 left of Rice spawn an explosion that is gone 0.25 s later while
        // Rice itself is not destroyed.
        Put(rice.transform.position.x - 1.6f);
        Play("press LeftControl", "wait 0.6", "press LeftControl", "wait 0.3");
        var explosion = Find("Explosion(Clone)");
        Assert.NotNull(explosion);
        Play("wait 0.25");
        Assert.True(explosion == null && rice != null);
    }

    [Fact]
    public void TiledMapImportIsLoggedAndItsLayersShowOpacityAndAnimatedTiles()
    {
        // Loading prints exactly the begin and end import lines, and the Tiles renderer's property
        // block carries alpha 0.80.
        string log = Logged("scene ChinaTutorial");
        Assert.Equal("[Tiled2Unity]Begin: Importing map ChinaTutorial.tmx" + Environment.NewLine
            + "[Tiled2Unity]End: Importing map ChinaTutorial.tmx" + Environment.NewLine, log);
        Assert.Equal("_Color RGBA(1.00, 1.00, 1.00, 0.80)", Find<MeshRenderer>("Tiles").propertyBlock.ToString());
        // The lantern is hidden at 0.1 s and shown at 0.25 s; the next test sees it hidden at 0.35
        // s and shown at 0.65 s.
        Play("wait 0.1");
        Assert.False(Lantern.enabled);
        Play("wait 0.15");
        Assert.True(Lantern.enabled);
    }

    [Fact]
    public void AnimatedTileHidesAfterItsWindowAndShowsAgainNextCycle()
    {
        Play("scene ChinaTutorial", "wait 0.35");
        Assert.False(Lantern.enabled);
        Play("wait 0.3");
        Assert.True(Lantern.enabled);
    }

    [Fact]
    public void GetOrAddComponentKeepsTheLayersOwnComponent()
    {
        Play("scene ChinaTutorial", "wait 0.1");
        var tiles = Find("Tiles");
        var opacity = tiles.GetComponent<GPUInstancing>();
        // GetOrAddComponent must return the layer's existing GPUInstancing, and the opacity colour
        // is unchanged by the call.
        Assert.Same(opacity, tiles.GetOrAddComponent<GPUInstancing>());
        Assert.Equal("_Color RGBA(1.00, 1.00, 1.00, 0.80)", tiles.GetComponent<MeshRenderer>().propertyBlock.ToString());
    }

    [Fact]
    public void LeftoverImportBehaviourLogsItsErrorEveryFrame()
    {
        Play("scene ChinaTutorial", "wait 0.1");
        // An ImportBehaviour added after loading prints its error once per frame: 30 lines in 0.5
        // s.
        Find("ChinaTutorial Map").AddComponent<ImportBehaviour>().Tiled2UnityXmlPath = "ChinaTutorial.xml";
        Play("wait 0.5");
        Assert.Equal(30, Count("error: ImportBehaviour based on 'ChinaTutorial.xml' left in scene after importing."
            + " Check if import was successful and remove this object from scene ChinaTutorial Map"));
    }
}

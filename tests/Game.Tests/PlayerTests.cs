/*
 * Loads game scenes and checks the player's movement, respawn, sitting, camera follow, attacks and
 * damage. It reads PlayerBehaviour fields, the Rigidbody2D, transforms, animator states and counts
 * of printed clip lines. The helpers look up the object tagged Player on every access, so they
 * keep working after a scene load. Put teleports the player to an x at a default y of 1.28, the
 * height the tests expect when standing on the ground. The waits after each Put let physics and
 * scripts react before the asserts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// How the player moves, respawns, sits, is followed, fights and is hurt.
/// </summary>
public class PlayerTests : Playing
{
    static PlayerBehaviour Boru
    {
        get { return Player.GetComponent<PlayerBehaviour>(); }
    }

    static Vector2 Velocity
    {
        get { return Player.GetComponent<Rigidbody2D>().velocity; }
    }

    /// <summary>
    /// The asserts expect this trigger flag to be set in the air and cleared on landing.
    /// </summary>
    static bool Airborne
    {
        get { return Player.GetComponent<CircleCollider2D>().isTrigger; }
    }

    [Fact]
    public void PlayerRunsCappedTurnsJumpsHoversAndLands()
    {
        // Running right settles at exactly 3 units per second, and reversing gives -3 within 0.1
        // seconds.
        Play("scene ChinaTutorial", "hold RightArrow", "wait 1");
        Assert.Equal(3, Velocity.x, 3);
        Assert.InRange(Player.transform.position.x, 2, 3);
        Play("release RightArrow", "hold LeftArrow", "wait 0.1");
        Assert.Equal(-3, Velocity.x, 3);
        Play("release LeftArrow");
        // Facing left shows both in the flag and in a negative x scale.
        Assert.True(Boru.facingLeft && Player.transform.localScale.x < 0);
        // 0.3 s after Space the player is rising with the trigger on; holding Space later while
        // falling hovers at a fixed fall speed of -1.
        Play("wait 1", "press Space", "wait 0.3");
        Assert.True(Velocity.y > 0 && Airborne && !Boru.onGround);
        Play("wait 0.7", "hold Space", "wait 0.5");
        Assert.True(Boru.playerHover);
        Assert.Equal(-1, Velocity.y, 3);
        // Landing leaves the player at y 1.28, the same height Put uses by default.
        Play("release Space", "wait 1.5");
        Assert.True(Boru.onGround && !Airborne);
        Assert.Equal(1.28f, Player.transform.position.y, 2);
        // After four seconds left at 3 units per second the player rests exactly at x -9.5, so the
        // run is stopped there instead of carrying on.
        Play("hold LeftArrow", "wait 4", "release LeftArrow", "wait 0.5");
        Assert.Equal(new Vector2(-9.5f, 1.28f), (Vector2)Player.transform.position);
        Assert.True(Count("clip Walk") > 0 && Count("clip Jump") == 1 && Count("clip Hover") > 1);
    }

    [Fact]
    public void FallingIsFasterThanGravity()
    {
        // The change over 0.2 s of falling must be below -9.81 × 0.2 × 2 = -3.924, that is, faster
        // than twice gravity.
        Play("scene ChinaTutorial", "wait 0.2", "press Space", "wait 1.1");
        float falling = Velocity.y;
        Play("wait 0.2");
        Assert.True(Velocity.y - falling < -9.81f * 0.2f * 2);
    }

    [Fact]
    public void PlayerPassesUpThroughAPlatformAndRidesItOnLanding()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        // From x 16 a jump carries the player above y 2.5 while still airborne, then lands them
        // parented to Platform at 2.5 + 1.28 = 3.78.
        Put(16);
        Play("press Space", "wait 0.4");
        Assert.True(Player.transform.position.y > 2.5f && Airborne);
        Play("wait 1.5");
        Assert.Equal("Platform", Player.transform.parent?.name);
        Assert.Equal(2.5f + 1.28f, Player.transform.position.y, 2);
        // Space pressed while running off the platform gives no jump: the player is falling, and
        // after a second they are unparented and on the ground.
        Play("hold RightArrow", "wait 0.8", "press Space");
        Assert.True(!Boru.onGround && Airborne && Velocity.y < 0);
        Play("release RightArrow", "wait 1");
        Assert.True(Player.transform.parent == null && Boru.onGround && !Airborne);
    }

    [Fact]
    public void DustTrailsOnlyOnTheGround()
    {
        // The dust object stays active; only its emission is switched off in the air.
        Play("scene ChinaTutorial", "wait 0.3");
        var dust = Find("Dust Trail");
        Assert.True(dust.activeSelf && dust.GetComponent<ParticleSystem>().emission.enabled);
        Play("press Space", "wait 0.2");
        Assert.False(dust.GetComponent<ParticleSystem>().emission.enabled);
    }

    [Fact]
    public void ThornSendsThePlayerToTheCheckpointAndLocksMovement()
    {
        Play("scene ChinaTutorial", "wait 0.2");
        // The player visits x 7.5 before the thorn at 11; after one hit clip they are back at x 8
        // and stay there 1.3 s despite right being held, then move again.
        Put(7.5f);
        Play("wait 0.1");
        Put(11);
        Play("hold RightArrow", "wait 0.5");
        Assert.Equal(1, Count("clip Got_Hit"));
        Assert.Equal(8, Player.transform.position.x, 2);
        Play("wait 0.8");
        Assert.Equal(8, Player.transform.position.x, 2);
        Play("wait 0.5");
        Assert.True(Player.transform.position.x > 8.2f);
    }

    [Fact]
    public void InTheFinalTheRespawnPointIsTheKitchenCheckpoint()
    {
        Play("scene Final", "wait 0.1");
        // Assert.Same compares references, so currSpawn must be the KitchenCP transform itself.
        Assert.Same(Find("KitchenCP").transform, Boru.currSpawn);
    }

    [Fact]
    public void DownOnTheGroundSitsAndShowsTheRecipeUpStands()
    {
        // Sitting shows the panel, freezes the body on all axes and plays Player_SitIdle; Up hides
        // the panel and leaves only rotation frozen.
        Play("scene Final", "wait 0.5", "press DownArrow");
        Assert.True(Find("Recipe Panel").activeSelf);
        Play("scene China", "wait 0.1", "press Alpha1", "press DownArrow", "wait 0.5");
        var rc = Assets.Recipes;
        Assert.True(Find("Recipe Panel").activeSelf && Boru.GetComponent<Animator>().currentState == "Player_SitIdle");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Player.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal(rc.playerRecipe.name, Find<Text>("Recipe Name").text);
        string first = rc.playerRecipe.IngredientsList[0].name;
        // Maps the first ingredient's name to its needed count, treating any other name as pork;
        // with two needed the expected text is "1 / 2".
        int needed = first == "Rice" ? rc.riceNeeded : first == "Noodles" ? rc.noodlesNeeded : first == "Chicken" ? rc.chickenNeeded : rc.porkNeeded;
        Assert.Equal("1 / " + needed, Find<Text>("Ingredient 1 Count").text);
        Play("press UpArrow");
        Assert.False(Find("Recipe Panel").activeSelf);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, Player.GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void DownInTheAirDoesNotSit()
    {
        // 0.3 s after a jump the player is in the air, so Down does not open the panel.
        Play("scene China", "wait 0.1", "press Space", "wait 0.3", "press DownArrow");
        Assert.False(Find("Recipe Panel").activeSelf);
    }

    [Fact]
    public void CameraFollowsClampedToTheZoneAndTheTriggerSwitchesZones()
    {
        // At x 3 the camera centres on the player, and at x 10 it stops at 6; after a jump it is
        // past 6.5.
        Play("scene China", "wait 0.1");
        Put(3);
        Play("wait 0.4");
        Assert.Equal(3, Camera.main.transform.position.x, 1);
        Put(10);
        Play("wait 2.5");
        Assert.Equal(6, Camera.main.transform.position.x, 1);
        Play("press Space", "wait 0.8");
        Assert.True(Camera.main.transform.position.x > 6.5f);
        // At x 17 on y 2.28 the clamp switches to the Z1 Min marker, and the camera settles
        // between 16 and 17.
        Put(17, 2.28f);
        Play("wait 1.5");
        Assert.Equal("Z1 Min", Camera.main.GetComponent<CameraBehaviour>().minPos.name);
        Assert.InRange(Camera.main.transform.position.x, 16, 17);
    }

    [Fact]
    public void PunchesChainThroughTheirLinksWithinTheCooldownThenReset()
    {
        // A second press straight away stays on Punch1; presses 0.15 s and 0.2 s apart reach
        // Punch3 with one clip per link, and after 0.8 s idle a press restarts at Punch1.
        Play("scene China", "wait 0.3", "press LeftControl");
        var animator = Player.GetComponent<Animator>();
        Assert.Equal("Player_Punch1", animator.currentState);
        Assert.True(Find("PunchBox").activeSelf);
        Play("press LeftControl");
        Assert.Equal("Player_Punch1", animator.currentState);
        Play("wait 0.15", "press LeftControl", "wait 0.2", "press LeftControl");
        Assert.Equal("Player_Punch3", animator.currentState);
        Assert.Equal((1, 1, 1), (Count("clip Attack1"), Count("clip Attack2"), Count("clip Attack3")));
        Play("wait 0.8", "press LeftControl");
        Assert.Equal("Player_Punch1", animator.currentState);
    }

    [Fact]
    public void ChopsticksFlyOneAtATimeTheWayThePlayerFaces()
    {
        // Holding LeftAlt fires only one chopstick, moving left as the earlier Left press set; 0.6
        // s after release it is gone and one attack clip was printed.
        Play("scene China", "wait 0.1", "press LeftArrow", "wait 0.5", "hold LeftAlt", "wait 0.3");
        var chopsticks = Resources.FindObjectsOfTypeAll<ChopstickProjectile>();
        Assert.Single(chopsticks);
        Assert.True(chopsticks[0].GetComponent<Rigidbody2D>().velocity.x < 0);
        Play("release LeftAlt", "wait 0.6");
        Assert.Empty(Resources.FindObjectsOfTypeAll<ChopstickProjectile>());
        Assert.Equal(1, Count("clip Attack"));
    }

    [Fact]
    public void RiceShotStunsPushesAndVanishes()
    {
        Play("scene China", "wait 1");
        // A reference to the first ProjectileBehaviour is kept; Unity's == null is true once it is
        // destroyed, so the last assert checks that the shot vanished after stunning and pushing
        // the player.
        Put(56, 2.28f);
        Play("wait 0.1");
        var shot = Resources.FindObjectsOfTypeAll<ProjectileBehaviour>()[0];
        Play("wait 0.4");
        Assert.True(Find("Stun Effect").activeSelf && Count("clip Got_Hit") == 1);
        Assert.True(Velocity.x < -5);
        Assert.True(shot == null);
    }

    [Fact]
    public void WindPushesThePlayerAway()
    {
        Play("scene China", "wait 1");
        // Left at x 41 for 2.5 seconds, the player takes exactly one hit and moves left faster
        // than 1.
        Put(41, 2.28f);
        Play("wait 2.5");
        Assert.Equal(1, Count("clip Got_Hit"));
        Assert.True(Velocity.x < -1);
    }
}

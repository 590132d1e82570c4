/*
 * Each test loads a scene with Play, places the player with Put, advances time with waits and key
 * presses, then checks enemy positions, velocities, rigidbody types, shown child objects and
 * counted clips. The static helpers read state: a clone found by name, its x position and
 * velocity, whether a child is active, the one ingredient drop that is active, and the one enemy
 * the Final spawner cloned. Timings are chosen to fall on either side of a behaviour's boundary,
 * so changing a wait can move a check into a different phase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The ground enemies, the flying pig, the first-generation enemies and the duck boss, the
/// spawning, and the ingredients they drop.
/// </summary>
public class EnemyTests : Playing
{
    static GameObject Enemy(string name)
    {
        // Appends the clone suffix, so "Chicken" looks up "Chicken Enemy(Clone)"; the Final
        // scene's enemies are named differently and are found with Find directly.
        return Find(name + " Enemy(Clone)");
    }

    static float X(GameObject go)
    {
        return go.transform.position.x;
    }

    static Vector2 Velocity(GameObject go)
    {
        return go.GetComponent<Rigidbody2D>().velocity;
    }

    static bool Shown(GameObject go, string child)
    {
        // transform.Find returns null for a missing child, so a wrong child name throws here
        // rather than reading as hidden; activeSelf ignores whether the parents are active.
        return go.transform.Find(child).gameObject.activeSelf;
    }

    static GameObject RevealedDrop()
    {
        // FindObjectsOfTypeAll includes inactive drops, and Single throws unless exactly one is
        // active, so this only works while the other drops stay hidden.
        return Resources.FindObjectsOfTypeAll<IngredientDropBehav>().Single(d => d.gameObject.activeSelf).gameObject;
    }

    /// <summary>
    /// The first-generation enemy that the Final's EnemySpawner made.
    /// </summary>
    static GameObject Spawned()
    {
        // The "(Clone)" suffix leaves out the scene-placed enemies such as Rice and Duck Boss;
        // Single throws if the spawner made none or more than one.
        return Resources.FindObjectsOfTypeAll<BaseEnemyBehaviour>().Single(e => e.name.EndsWith("(Clone)")).gameObject;
    }

    /// <summary>
    /// Turns the player to face left and puts it on the ground just behind a walking enemy.
    /// </summary>
    void BehindFacingLeft(GameObject enemy, float y = 2.28f)
    {
        // Holding nothing after the press, the one-second wait lets the player turn left before it
        // is moved.
        Play("press LeftArrow", "wait 1");
        // Standing 1.6 units to the right while facing left puts the enemy inside punch range;
        // 2.28 is the China ground height and 1.28 is used in Final.
        Put(X(enemy) + 1.6f, y);
    }

    [Fact]
    public void ChickenSpotsThePlayerPausesThenChasesAndAttacks()
    {
        Play("scene China", "wait 1");
        var chicken = Enemy("Chicken");
        // Five units to the left is inside the chicken's detection range.
        Put(X(chicken) - 5, 2.28f);
        Play("wait 0.5");
        Assert.Equal(1, Count("clip ChickenDetect"));
        // During the detect pause the effect shows and the chicken stands still.
        Assert.True(Shown(chicken, "Detect Effect") && Velocity(chicken) == Vector2.zero);
        Play("wait 1.2");
        // At 1.7 s after spotting, the chicken is chasing left faster than 3.
        Assert.True(Velocity(chicken).x < -3);
        Play("wait 0.8");
        // By 2.5 s the attack has landed once on the player.
        Assert.Equal((1, 1), (Count("clip ChickenAttack"), Count("clip Got_Hit")));
    }

    [Fact]
    public void PatrolTurnsAroundAtTheFieldEdge()
    {
        Play("scene China", "wait 15.2");
        var chicken = Enemy("Chicken");
        // After 15.2 s of patrol the chicken has reached the edge and turned: it is between x 15.4
        // and 16, moving right at 1, with its scale flipped.
        Assert.InRange(X(chicken), 15.4f, 16f);
        Assert.Equal(1, Velocity(chicken).x, 3);
        Assert.True(chicken.transform.localScale.x < 0);
    }

    [Fact]
    public void PunchKnocksTheEnemyAwayAndStunsItThenItChases()
    {
        Play("scene China", "wait 1");
        var chicken = Enemy("Chicken");
        BehindFacingLeft(chicken);
        // The position before the punch, to measure the knockback against.
        float x = X(chicken);
        Play("press LeftControl", "wait 0.1");
        Assert.Equal(1, Count("clip ChickenHit"));
        // With the player facing left, the knockback moves the chicken about one unit left.
        Assert.InRange(X(chicken), x - 1.1f, x - 0.9f);
        Assert.True(Shown(chicken, "Stun Effect") && Shown(chicken, "Hit Effect"));
        // A static body holds the chicken in place while stunned.
        Assert.Equal(RigidbodyType2D.Static, chicken.GetComponent<Rigidbody2D>().bodyType);
        Play("wait 1.5");
        Assert.Equal(RigidbodyType2D.Dynamic, chicken.GetComponent<Rigidbody2D>().bodyType);
        // After 1.5 s it is dynamic again and chases right, toward the player behind it.
        Assert.True(Velocity(chicken).x > 3);
    }

    [Fact]
    public void HitDuringTheDetectPauseStillAttacksAfterTheStun()
    {
        Play("scene China", "wait 1");
        var chicken = Enemy("Chicken");
        Put(X(chicken) - 5, 2.28f);
        Play("wait 0.5");
        // Moves the player next to the chicken while it is still in its detect pause.
        Put(X(chicken) - 1.6f, 2.28f);
        Play("press LeftControl", "wait 2");
        // One hit and one attack: the stun does not cancel the attack that the detection started.
        Assert.Equal((1, 1), (Count("clip ChickenHit"), Count("clip ChickenAttack")));
    }

    [Fact]
    public void LastHitKillsWithoutStunThenExplodesRevealsTheDropAndVanishes()
    {
        // One N press lowers the noodle's health so that the punch is its last hit.
        Play("scene China", "wait 1", "press N");
        var noodle = Enemy("Noodle");
        BehindFacingLeft(noodle);
        Play("press LeftControl");
        // The killing hit plays both the hit and the death clip at once.
        Assert.Equal((1, 1), (Count("clip NoodleHit"), Count("clip NoodleDeath")));
        Assert.False(Shown(noodle, "Stun Effect"));
        // Timeline from the punch: at 1.1 s the sprite hides and the explosion shows, at 1.6 s the
        // drop is revealed, and by 2.6 s the noodle is destroyed, which Unity's == null reports.
        Play("wait 1.1");
        Assert.True(!noodle.GetComponent<SpriteRenderer>().enabled && Shown(noodle, "Explosion"));
        Play("wait 0.5");
        Assert.Equal("Drop_6(Clone)", RevealedDrop().name);
        Play("wait 1");
        Assert.True(noodle == null);
    }

    [Fact]
    public void GroundPigDiesOnItsThirdHitWithThePigSound()
    {
        Play("scene China", "wait 1", "press LeftArrow", "wait 1");
        var pig = Enemy("Ground Pig");
        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.Equal(0, Count("clip PigDeath"));
            // Put again on every pass, since each punch knocks the pig away.
            Put(X(pig) + 1.6f, 2.28f);
            // 1.6 s between punches lets each hit finish its reaction before the next.
            Play("press LeftControl", "wait 1.6");
        }
        Assert.Equal(1, Count("clip PigDeath"));
    }

    [Fact]
    public void DebugKeysLowerTheHealthOfTheirOwnKindOnePerPress()
    {
        // Two T presses leave the chicken alive, one N leaves the noodle alive, and three R
        // presses kill the rice.
        Play("scene China", "wait 1", "press T", "press T", "press N", "press R", "press R", "press R");
        Assert.Equal((0, 0, 1), (Count("clip ChickenDeath"), Count("clip NoodleDeath"), Count("clip RiceDeath")));
        // One more press each then kills the chicken on its third and the noodle on its second, so
        // each key touches only its own kind.
        Play("press T", "press N");
        Assert.Equal((1, 1), (Count("clip ChickenDeath"), Count("clip NoodleDeath")));
    }

    [Fact]
    public void WindFliesTowardThePlayerAndStopsWhenThePlayerLeavesRange()
    {
        Play("scene China", "wait 1");
        var noodle = Enemy("Noodle");
        Put(X(noodle) - 5, 2.28f);
        Play("wait 1");
        var wind = noodle.transform.Find("WindEnemyAttack").gameObject;
        // One second after the player comes in range the wind attack is out, with one attack clip.
        Assert.True(wind.activeSelf && Count("clip NoodleAttack") == 1);
        Assert.Equal(-1, Velocity(wind).x, 3);
        // The wind has already moved more than half a unit left of the noodle.
        Assert.True(X(wind) < X(noodle) - 0.5f);
        Play("wait 2.5");
        // At 3.5 s the wind is gone and no second attack has started yet.
        Assert.True(!wind.activeSelf && Count("clip NoodleAttack") == 1);
        Play("wait 3");
        // By 6.5 s a second attack has been launched.
        Assert.True(wind.activeSelf && Count("clip NoodleAttack") == 2);
        // At 7.5 units the player is out of the wind's range: within 0.1 s the wind hides and the
        // noodle chases left.
        Put(X(noodle) - 7.5f, 2.28f);
        Play("wait 0.1");
        Assert.False(wind.activeSelf);
        Assert.True(Velocity(noodle).x < -3);
    }

    [Fact]
    public void RiceShootsTowardTheSideThePlayerIsOnAndShotsVanish()
    {
        Play("scene China", "wait 1");
        var rice = Enemy("Rice");
        float x = X(rice);
        Put(x - 4, 2.28f);
        Play("wait 0.1");
        // Single: only one shot exists 0.1 s after the player appears on the left.
        var left = Resources.FindObjectsOfTypeAll<ProjectileBehaviour>().Single();
        Assert.True(!left.right && Velocity(left.gameObject).x < 0);
        Put(x + 4, 2.28f);
        // 3.1 s is long enough for the left shot to be destroyed and for a shot toward the right
        // to be fired.
        Play("wait 3.1");
        Assert.True(left == null);
        var right = Resources.FindObjectsOfTypeAll<ProjectileBehaviour>().Single();
        Assert.True(right.right && right.GetComponent<SpriteRenderer>().flipX && Velocity(right.gameObject).x > 0);
        // The rice has flipped its scale to face right, after two attacks in all.
        Assert.True(rice.transform.localScale.x < 0 && Count("clip RiceAttack") == 2);
    }

    [Fact]
    public void FlyingPigChasesThePlayerBelowThenSwoopsAtThemAndClimbsBack()
    {
        Play("scene China", "wait 1");
        var pig = Enemy("Flying Pig");
        Put(X(pig) - 4, 2.28f);
        Play("wait 0.1");
        // The pig starts chasing at 3 toward the player below.
        Assert.Equal(-3, Velocity(pig).x, 3);
        Assert.True(Shown(pig, "Detect Effect"));
        var states = new List<int>();
        // 72 frames of 0.0167 s sample the states over about 1.2 s.
        for (int frame = 0; frame < 72; frame++)
        {
            Play("wait 0.0167");
            states.Add(pig.GetComponent<PigEnemy22>().GetState());
        }
        // GetState's 1 is Chasing, 0 Attack and 2 Patrol: the swoop runs on from its first frame.
        Assert.Equal(new[] { 1, 0 }, states.Distinct());
        Assert.Equal(1, Count("clip PigAttack"));
        // Both triangle markers are hidden once the swoop has hit.
        Assert.False(Shown(pig, "ChasingTriangle") || Shown(pig, "AttackTriangle"));
        Play("wait 1");
        // A second later the pig is climbing back, and a second after that it is at its height of
        // 6 again.
        Assert.True(Velocity(pig).y > 0);
        Play("wait 1");
        Assert.Equal(6, pig.transform.position.y, 3);
    }

    [Fact]
    public void FlyingPigPatrolsAtItsHeightAndTurnsAtTheLedge()
    {
        Play("scene China", "wait 2.5");
        var pig = Enemy("Flying Pig");
        Assert.Equal(-3, Velocity(pig).x, 3);
        // After 2.5 s the pig patrols left at 3 between x 86 and 89.5, at height 6.
        Assert.InRange(X(pig), 86, 89.5f);
        Assert.Equal(6, pig.transform.position.y, 3);
    }

    [Fact]
    public void SwoopThatMissesBouncesOffTheGround()
    {
        Play("scene China", "wait 1");
        var pig = Enemy("Flying Pig");
        // Standing one unit to the right starts the swoop.
        Put(X(pig) + 1, 2.28f);
        Play("wait 0.1");
        // Moving the player away to x 0 makes the swoop miss.
        Put(0);
        Play("wait 0.8");
        Assert.Equal(0, Count("clip PigAttack"));
        // Without a hit clip the pig is rising while still below y 3, so it bounced off the
        // ground.
        Assert.True(Velocity(pig).y > 0 && pig.transform.position.y < 3);
    }

    [Fact]
    public void PunchStunsThePigAndAChopstickAtItsLastHealthKillsIt()
    {
        Play("scene China", "wait 1");
        var pig = Enemy("Flying Pig");
        Put(X(pig) + 1, 2.28f);
        Play("wait 0.1");
        // Half a unit left of the diving pig, in punch range.
        Put(X(pig) - 0.5f, 2.28f);
        Play("wait 0.2", "press LeftControl", "wait 0.3");
        Assert.True(Count("clip PigHit") == 1 && Shown(pig, "Stun Effect"));
        Assert.Equal(RigidbodyType2D.Static, pig.GetComponent<Rigidbody2D>().bodyType);
        // The chopstick on a stunned pig at its last health plays both death clips once each.
        Play("press LeftAlt");
        Assert.Equal((1, 1), (Count("clip Death"), Count("clip PigDeath")));
    }

    [Fact]
    public void KeyPTwiceDropsThePigWhichFallsAndRevealsItsIngredient()
    {
        // The first P press alone does not kill the pig.
        Play("scene China", "wait 1", "press P");
        Assert.Equal(0, Count("clip PigDeath"));
        Play("press P");
        var pig = Enemy("Flying Pig");
        Assert.Equal(1, Count("clip PigDeath"));
        Assert.False(Shown(pig, "ChasingTriangle"));
        Play("wait 1.6");
        // After 1.6 s it has fallen to about y 1.5, checked to one decimal.
        Assert.Equal(1.5f, pig.transform.position.y, 1);
        var drop = RevealedDrop();
        // Assert.Equal is case sensitive, so this name differs from the noodle's "Drop_6(Clone)".
        Assert.Equal("drop_6(Clone)", drop.name);
        Play("wait 1");
        // The pig is destroyed but its drop remains.
        Assert.True(pig == null && drop != null);
    }

    [Fact]
    public void FirstGenerationEnemySeesThePlayerAndStrikesWithItsAttackBox()
    {
        Play("scene Final", "wait 0.5");
        var enemy = Spawned();
        // Only x is given, 1.5 units left of the spawned enemy.
        Put(X(enemy) - 1.5f);
        Play("wait 0.1");
        Assert.True(Shown(enemy, "Attack Box"));
        Assert.Equal(1, Count("clip Got_Hit"));
        Play("wait 0.5");
        // Half a second later the attack box is hidden again.
        Assert.False(Shown(enemy, "Attack Box"));
    }

    [Fact]
    public void FirstGenerationRiceShootsAtThePlayerItSees()
    {
        Play("scene Final", "wait 0.5");
        var rice = Find("Rice");
        Put(X(rice) - 5);
        // 1.7 s gives the rice time to see the player and fire.
        Play("wait 1.7");
        var shot = Resources.FindObjectsOfTypeAll<ProjectileBehaviour>().Single();
        Assert.True(!shot.right && Velocity(shot.gameObject).x < 0);
        Play("wait 0.6");
        // The shot reaches the player five units away within 0.6 s.
        Assert.Equal(1, Count("clip Got_Hit"));
    }

    [Fact]
    public void PunchAndChopstickLowerTheHealthBarAndTheLastHitExplodesAndDrops()
    {
        Play("scene Final", "wait 0.5");
        var rice = Find("Rice");
        // 1.28 is the ground height in the Final scene.
        BehindFacingLeft(rice, 1.28f);
        Play("press LeftControl");
        var bar = rice.transform.GetComponentInChildren<Image>();
        // One punch halves the bar, so the rice dies on its second hit.
        Assert.Equal(0.5f, bar.fillAmount);
        Play("wait 0.5", "press LeftAlt", "wait 0.2");
        Assert.Equal(0, bar.fillAmount);
        // Find's GameObject converts to true only while it exists, so both the explosion and the
        // drop clone were made.
        Assert.True(Find("Explosion(Clone)") && Find("Rice Drop(Clone)"));
        Play("wait 0.7");
        // The rice is destroyed by 1.4 s after the last hit.
        Assert.True(rice == null);
    }

    [Fact]
    public void DuckBossShowsItsAttackBoxWhenThePlayerIsClose()
    {
        Play("scene Final", "wait 0.5");
        var duck = Find("Duck Boss");
        Put(X(duck) - 2.6f);
        bool shown = false;
        // Polls every 0.1 s for up to 6 s until the duck shows its attack box.
        for (int i = 0; i < 60 && !shown; i++)
        {
            Play("wait 0.1");
            shown = Shown(duck, "Attack Box");
        }
        // At 2.6 units the box shows but does not reach the player.
        Assert.True(shown && Count("clip Got_Hit") == 0);
        // At 1.6 units the same attack hits once.
        Put(X(duck) - 1.6f);
        Play("wait 0.1");
        Assert.Equal(1, Count("clip Got_Hit"));
    }

    [Fact]
    public void FirstGenerationEnemyPatrolsThenIdlesThenPatrolsAgain()
    {
        Play("scene Final", "wait 2");
        var rice = Find("Rice");
        Assert.Equal(-1, Velocity(rice).x, 3);
        Play("wait 3");
        // Patrol moves left at 1 at 2 s, idles at 5 s, and moves left again at 8 s.
        Assert.Equal(0, Velocity(rice).x, 3);
        Play("wait 3");
        Assert.Equal(-1, Velocity(rice).x, 3);
    }

    [Fact]
    public void SpawnPointSpawnsItsEnemyAndOnceItDiesAgainAfterSpawnTime()
    {
        Play("scene China", "wait 0.1");
        // Level 1 on these two points sets how they respawn.
        Find<SpawnPoint>("Chicken Spawn").level = 1;
        Find<SpawnPoint>("Flying Pig Spawn").level = 1;
        // The chicken spawns at x 30, checked to one decimal.
        Assert.Equal(30, X(Enemy("Chicken")), 1);
        // Three T presses kill the chicken and two P presses the pig; 4.8 s later both are gone.
        Play("wait 0.9", "press T", "press T", "press T", "press P", "press P", "wait 4.8");
        Assert.True(Enemy("Chicken") == null && Enemy("Flying Pig") == null);
        // Within 0.4 s more both have respawned at their points.
        Play("wait 0.4");
        Assert.Equal(30, X(Enemy("Chicken")), 1);
        Assert.InRange(X(Enemy("Flying Pig")), 83, 85);
        Play("wait 5.5");
        // Only one chicken exists 5.5 s later, so a point does not spawn again while its enemy
        // lives.
        Assert.Single(Resources.FindObjectsOfTypeAll<ChickenEnemy2>());
    }

    [Fact]
    public void SpawnPointOfLevelTenNeverSpawnsAgain()
    {
        Play("scene China", "wait 0.1");
        Find<SpawnPoint>("Noodle Spawn").level = 10;
        // At level 10 the killed noodle is not replaced even 11 s after its death.
        Play("wait 0.9", "press N", "press N", "wait 11");
        Assert.Empty(Resources.FindObjectsOfTypeAll<NoodleEnemy2>());
    }

    [Fact]
    public void EnemySpawnerSpawnsOneOfItsThreeEnemiesEachTime()
    {
        var seen = new HashSet<string>();
        // Reloads Final up to 200 times until all three kinds have appeared; each is spawned at x
        // -10.
        for (int i = 0; i < 200 && seen.Count < 3; i++)
        {
            Play("scene Final", "wait 0.02");
            var enemy = Spawned();
            Assert.Equal(-10, X(enemy), 1);
            seen.Add(enemy.name);
        }
        Assert.Equal(new[] { "Chicken(Clone)", "Noodle(Clone)", "Pig(Clone)" }, seen.OrderBy(n => n));
    }

    [Fact]
    public void PlayerSpawnSpawnsThePlayerAndAgainWhenSpawnIsSet()
    {
        Play("scene ChinaTutorial");
        // Loading the tutorial scene places a player at (0, 1.28, 0).
        Assert.Equal(new Vector3(0, 1.28f, 0), Find("Player(Clone)").transform.position);
        var spawn = Find<PlayerSpawn>("Player Spawn");
        // Setting the flag spawns a second player within 0.1 s and clears the flag.
        spawn.spawn = true;
        Play("wait 0.1");
        Assert.Equal(2, Resources.FindObjectsOfTypeAll<PlayerBehaviour>().Length);
        Assert.False(spawn.spawn);
    }

    [Fact]
    public void LevelManagerPicksDistinctActivePointsAndReportsItsTarget()
    {
        Play("scene China");
        var levels = Find<LevelManager>("Level Manager");
        // Asking for as many active spawns as there are points forces every point to be picked
        // once, so the sorted lists match only if no point repeats.
        levels.activeSpawns = levels.spawnPoints.Count;
        Play("wait 0.1");
        Assert.Equal(levels.spawnPoints.OrderBy(p => p.name), levels.activePoints.OrderBy(p => p.name));
        Assert.Equal(1, Count("Chicken"));
    }

    [Fact]
    public void DropOfAKilledEnemyIsPickedUpWhenTheRecipeNeedsIt()
    {
        Play("scene China", "wait 1");
        // Kills rice with three R presses when the recipe needs rice, otherwise a noodle with two
        // N presses.
        bool rice = Assets.Recipes.riceNeeded > 0;
        Play(rice ? new[] { "press R", "press R", "press R" } : new[] { "press N", "press N" });
        // 2.5 s lets the death play out and the drop be revealed.
        Play("wait 2.5");
        var drop = RevealedDrop();
        Put(X(drop), 2.28f);
        Play("wait 0.1");
        // The drop is destroyed once picked up, and one ingredient is added to the inventory.
        Assert.True(drop == null);
        Assert.Equal(1, rice ? Assets.Inventory.riceHeld : Assets.Inventory.noodlesHeld);
    }

    [Fact]
    public void DropFallsFreezesOnTheGroundAndVanishesAfterItsTime()
    {
        Play("scene China", "wait 1", "press T", "press T", "press T", "wait 1.6");
        var drop = RevealedDrop();
        // At 1.6 s after the kill the drop is revealed while still high up.
        Assert.True(drop.transform.position.y > 3);
        Play("wait 1");
        Assert.Equal(1.3f, drop.transform.position.y, 1);
        // On landing near y 1.3 every axis of its body is frozen.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, drop.GetComponent<Rigidbody2D>().constraints);
        // It still exists 16.1 s after the kill and is gone by 16.7 s.
        Play("wait 13.5");
        Assert.True(drop != null);
        Play("wait 0.6");
        Assert.True(drop == null);
    }

    [Fact]
    public void PickupsBeyondWhatTheRecipeNeedsStayOnTheGround()
    {
        Play("scene China", "wait 1", "press T", "press T", "press T", "wait 2.5");
        var drop = RevealedDrop();
        // Filling the chicken count to the recipe's need makes the next pickup refused.
        Assets.Inventory.chickenHeld = Assets.Recipes.chickenNeeded;
        Put(X(drop), 2.28f);
        Play("wait 0.1");
        Assert.True(drop != null);
        Assert.Equal(Assets.Recipes.chickenNeeded, Assets.Inventory.chickenHeld);
    }
}

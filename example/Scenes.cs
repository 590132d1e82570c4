// The host's part (see README): the game's scenes, built in code with the objects that its jobs
// need, wired as the inspector would. The scripts do the work.
using System.Collections.Generic;
using System.Linq;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Makes the assets, then registers a builder for each scene name; each builder creates its objects
/// with the Build helpers and sets the scripts' fields as the inspector would. The scene names kept
/// in fields link the scenes: Logo leads to MainMenu, the menu's tutorial level "Intro" is a
/// cutscene into ChinaTutorial, the tutorial's exit leads to China, the round's win cutscene "Win"
/// leads back to MainMenu, and each pause menu retries its own scene. Several steps depend on
/// order: a Zone comes before the Camera that finds it by name, and AudioLibrary comes before
/// Kitchen, which looks the library up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Makes the assets and registers every scene's builder.
    /// </summary>
    public static void Register()
    {
        // Made once before any builder, since the builders copy Assets.Recipes and
        // Assets.Inventory into script fields.
        Assets.Make();
        Engine.AddScene("Logo", Logo);
        Engine.AddScene("MainMenu", MainMenu);
        // The lambdas delay building the cutscene until its scene is played.
        Engine.AddScene("Intro", () => Cutscene("ChinaTutorial", "Intro 1", "Intro 2", "Intro 3"));
        Engine.AddScene("ChinaTutorial", ChinaTutorial);
        Engine.AddScene("China", China);
        Engine.AddScene("Final", Final);
        Engine.AddScene("Win", () => Cutscene("MainMenu", "Win 1", "Win 2"));
    }

    static Image Picture(string name, GameObject parent)
    {
        var image = Make(name, parent: parent).AddComponent<Image>();
        // The sprite is keyed by the object's own name.
        image.sprite = Art(name);
        return image;
    }

    static void Logo()
    {
        var canvas = Make("Logo Canvas");
        canvas.AddComponent<Canvas>();
        var logo = canvas.AddComponent<LogoBehaviour>();
        logo.sceneName = "MainMenu";
        logo.mireRelLogo = Picture("MireRel Logo", canvas);
        logo.teamLogo = Picture("Team Logo", canvas);
        logo.controller = Picture("Controller", canvas);
    }

    static void MainMenu()
    {
        // The main menu has no pause menu, so it makes its own event system, with Start as the
        // first selected button.
        var events = EventSystem();
        // A plain camera with no CameraBehaviour, so it doesn't follow anything.
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        Make("First Boot Checker").AddComponent<FirstBootChecker>();
        var canvas = Make("Menu Canvas");
        canvas.AddComponent<Canvas>();
        var menu = canvas.AddComponent<MainMenuBehaviour>();
        // "Intro" is the cutscene registered above, which goes on to ChinaTutorial.
        menu.TutorialLevel = "Intro";
        menu.mainMenuPanel = Make("Main Menu Panel", parent: canvas);
        menu.confirmQuitPanel = Make("Confirm Quit Panel", parent: canvas, active: false);
        menu.howToPlayPanel = Make("How To Play Panel", parent: canvas, active: false);
        menu.creditsPanel = Make("Credits Panel", parent: canvas, active: false);
        events.firstSelectedGameObject = Button("Start", menu.mainMenuPanel, menu.LoadSceneLevel);
        Button("How To Play", menu.mainMenuPanel, menu.HowToPlay);
        Button("Credits", menu.mainMenuPanel, menu.ShowCredits);
        Button("Quit", menu.mainMenuPanel, menu.QuitGame);
        menu.yesButton = Button("Yes", menu.confirmQuitPanel, menu.ConfirmQuitGame);
        menu.noButton = Button("No", menu.confirmQuitPanel, menu.CancelQuit);
        // Both back buttons share the one BackButton handler.
        menu.htpBackButton = Button("How To Play Back", menu.howToPlayPanel, menu.BackButton);
        menu.creditsBackButton = Button("Credits Back", menu.creditsPanel, menu.BackButton);
    }

    static void Cutscene(string next, params string[] images)
    {
        // The first image is shown at once. Since it is asked for at the same 16 by 9 size, the
        // cache returns the same sprite that heads sceneList.
        var cutscene = Make("Cutscene").Sprite(images[0], 16, 9).AddComponent<CutsceneManager>();
        cutscene.waitTime = 3;
        cutscene.AnimationSpeed = 180;
        cutscene.sceneToLoad = next;
        cutscene.sceneList = images.Select(i => Art(i, 16, 9)).ToList();
    }

    /// <summary>
    /// The tutorial: a walk from the spawn past a sign, a checkpoint, a thorn and platforms to
    /// the exit that fades into the level.
    /// </summary>
    static void ChinaTutorial()
    {
        Make("First Boot Checker").AddComponent<FirstBootChecker>();
        var manager = Make("Game Manager").AddComponent<GameManager>();
        manager.region = "China";
        manager.rc = Assets.Recipes;
        manager.inv = Assets.Inventory;
        manager.MaxScoring = 5;
        AudioLibrary();
        // Ground from x -10 to 60 with its top at 0; the walls at -10.5 and 60.5 meet its two
        // ends.
        Ground("Ground", -10, 60);
        Wall(-10.5f);
        Wall(60.5f);
        // Z1's trigger at x -9 bounds the camera to x 0 to 25. Z2's trigger at 30 bounds it to x
        // 30 to 55, and y stays 1 to 4 in both.
        Zone("Z1", -9, 0, 25);
        Zone("Z2", 30, 30, 55);
        // At y 1.28 the player's feet circle reaches down to 1.28 - 0.78 - 0.5 = 0, the ground's
        // top.
        var spawn = Make("Player Spawn", 0, 1.28f).AddComponent<PlayerSpawn>();
        spawn.spawn = true;
        // Built at the origin and turned into a prefab for the spawn point, rather than placed in
        // the scene directly.
        spawn.player = Engine.Prefab(Player(0, 0));
        // After the zones, since the camera finds "Z1 Min" and "Z1 Max" by name.
        Camera(0, 2, "Z1");

        var sign = Make("Signboard", 4, 1.5f).Sprite("Signboard", 2, 2).Box(3, 3, true);
        sign.AddComponent<TutorialSignboard>().childobjectRenderer = Make("Sign Text", 0, 0, sign).Sprite("Sign Text");
        Make("Checkpoint", 8, 1.5f, tag: "Checkpoint").Box(1, 3, true).Sprite("Checkpoint");
        // Solid, 0.5 tall and centred at 0.25, so it stands on the ground from y 0 to 0.5.
        Make("Thorn", 12, 0.25f, tag: "Thorn").Box(1, 0.5f).Sprite("Thorn");
        // Solid with its top at 2.5.
        Make("Platform", 16, 2.25f, tag: "Platform").Box(3, 0.5f).Sprite("Platform");
        // Given the Ground tag and layer as the Ground helper does, so ground layer masks find it.
        var breaking = Make("Breaking Platform", 22, 2.25f, tag: "Ground").Box(2, 0.5f).Sprite("Breaking Platform").AddComponent<BreakingBehaviour>();
        breaking.gameObject.layer = GroundLayer;
        breaking.timer = 1;
        breaking.shakeAmount = 0.05f;
        breaking.destroyTime = 0.5f;
        breaking.waitTime = 3;
        var background = Make("Background", 0, 4);
        Make("Background Art", parent: background).Sprite("Background", 20, 10);
        background.AddComponent<ScrollingBackground>().scrollSpeed = 0.1f;
        TiledMap();
        Make("Skip Scene").AddComponent<SkipScene>();
        // Its Try Again reloads this same scene.
        PauseMenu("ChinaTutorial");

        var fade = Make("Fade Canvas");
        fade.AddComponent<Canvas>();
        // The exit at x 50 lies inside the ground, before the wall at 60.5. Its canvas group
        // starts at alpha 0.
        var exit = Make("Exit", 50, 2).Box(1, 4, true).AddComponent<FadetoBlack>();
        exit.FadeToBlack = fade.AddComponent<CanvasGroup>();
        exit.FadeToBlack.alpha = 0;
        exit.LevelChoice = "China";
    }

    /// <summary>
    /// The map as the Tiled2Unity importer builds it.
    /// </summary>
    static void TiledMap()
    {
        // The map objects are all built inside the logger's using block.
        using (new Tiled2Unity.Logger("Importing map {0}", "ChinaTutorial.tmx"))
        {
            var map = Make("ChinaTutorial Map");
            // Every object here is new, so each GetOrAddComponent adds the component.
            map.GetOrAddComponent<GroupLayer>();
            var tiles = Make("Tiles", parent: map);
            tiles.GetOrAddComponent<TileLayer>();
            tiles.GetOrAddComponent<SortingLayerExposed>();
            tiles.GetOrAddComponent<MeshRenderer>();
            tiles.GetOrAddComponent<GPUInstancing>().Opacity = 0.8f;
            var lantern = Make("Lantern", 6, 3, tiles);
            lantern.GetOrAddComponent<MeshRenderer>();
            var frames = lantern.GetOrAddComponent<TileAnimator>();
            frames.StartTime = 0.2f;
            frames.Duration = 0.1f;
            frames.TotalAnimationTime = 0.4f;
            var objects = Make("Objects", parent: map);
            objects.GetOrAddComponent<ObjectLayer>().Color = Color.white;
            Make("Crate", 2, 0.5f, objects).GetOrAddComponent<RectangleObject>();
            Make("Rock", 3, 0.5f, objects).GetOrAddComponent<CircleObject>();
            Make("Hill", 26, 0.5f, objects).GetOrAddComponent<PolygonObject>();
            Make("Fence", 28, 0.5f, objects).GetOrAddComponent<PolylineObject>();
            // A tile object 1 wide and 2 tall.
            var tile = Make("Lamp Tile", 40, 1, objects).GetOrAddComponent<TileObject>();
            tile.TileWidth = 1;
            tile.TileHeight = 2;
        }
    }

    /// <summary>
    /// The level: the kitchen round at the left, a field with the enemies' spawn points and a
    /// teleport back at the right.
    /// </summary>
    static void China()
    {
        // Made before Kitchen, which finds the library with FindObjectOfType.
        AudioLibrary();
        Ground("Kitchen Floor", -12, 15);
        // The field starts where the kitchen floor ends at x 15, with its top at 1, a step one
        // unit up; the right wall is raised to match.
        Ground("Field", 15, 90, 1);
        Wall(-12.5f);
        Wall(90.5f, 1);
        // The kitchen's trigger is 22 wide, spanning x -11 to 11. Z1's bounds run from x 16 to 88,
        // and y 2 to 5, one unit higher to suit the raised field.
        Zone("Kitchen", 0, -6, 6, width: 22);
        Zone("Z1", 16, 16, 88, 2, 5);
        // An empty marker that serves both as the round's reset point and as the teleport's goal.
        var home = Make("Kitchen Spawn", 0, 1.28f);
        // Placed directly, not through a spawn point, with its feet on the kitchen floor at y 0.
        var player = Player(0, 1.28f);
        Camera(0, 2, "Kitchen");
        Kitchen(player, home);

        // Five spawn points with levels 2 to 6, each holding an enemy prefab made by a Build
        // helper.
        var points = new List<GameObject>
        {
            Spawn("Chicken Spawn", 30, 2, Chicken2().gameObject, 2),
            Spawn("Noodle Spawn", 45, 2, Noodle2().gameObject, 3),
            Spawn("Rice Spawn", 60, 2, Rice2().gameObject, 4),
            Spawn("Ground Pig Spawn", 72, 2, GroundPig().gameObject, 5),
            Spawn("Flying Pig Spawn", 84, 6, FlyingPig().gameObject, 6),
        };
        var levels = Make("Level Manager").AddComponent<LevelManager>();
        levels.activeSpawns = 2;
        levels.rc = Assets.Recipes;
        levels.inven = Assets.Inventory;
        levels.target = "Chicken";
        levels.spawnPoints = points;
        // Built from the spawn points in order, so enemyList[i] is the enemy of spawnPoints[i].
        levels.enemyList = points.Select(p => p.GetComponent<SpawnPoint>().enemyToLoad).ToList();

        // The pad stands on the field, whose top is 1; its 1-high trigger spans y 1 to 2.
        var teleport = Make("Teleport Pad", 20, 1.5f).Box(1, 1, true).Sprite("Teleport Pad").AddComponent<Teleport>();
        teleport.Player = player;
        teleport.EndGoal = home.transform;
        teleport.delaytime = 1;
        PauseMenu("China");
    }

    static GameObject Spawn(string name, float x, float y, GameObject enemy, int level)
    {
        var point = Make(name, x, y).AddComponent<SpawnPoint>();
        point.enemyToLoad = enemy;
        point.spawnTime = 5;
        point.level = level;
        return point.gameObject;
    }

    /// <summary>
    /// The round's controller with its timer and task list on one object, the chef, the
    /// customers, the UI, the ingredient box and the boundary.
    /// </summary>
    static void Kitchen(GameObject player, GameObject home)
    {
        // One object holds the timer, the task list and the round controller.
        var kitchen = Make("Kitchen");
        // The timer comes first, so BaseCampController's Start pauses it after its own Start.
        var timer = kitchen.AddComponent<Timer>();
        var tasks = kitchen.AddComponent<Tasklist>();
        var round = kitchen.AddComponent<BaseCampController>();
        // Null unless AudioLibrary was called earlier in the scene, as China does.
        var library = Object.FindObjectOfType<AudioLibrary>();

        var ui = Make("UI Progress");
        ui.AddComponent<Canvas>();
        var transition = Make("Transition Canvas");
        transition.AddComponent<Canvas>();
        var overlay = Make("External Overlay");
        overlay.AddComponent<Canvas>();
        overlay.AddComponent<CanvasGroup>();
        var chef = Make("Angry Chef", 4, 1.5f).Sprite("Angry Chef", 1, 2);

        round.rc = Assets.Recipes;
        round.Lib = library;
        round.player = player;
        round.resetLocationObject = home;
        round.UI_progress = ui;
        round.TransitionCanvas = transition;
        round.ResetDelaySeconds = 3;
        round.Fail_AngerTransition = Make("Anger Transition", 4, 2, active: false).Particles(2);
        round.FadeToWhite = Make("Fade To White", parent: transition).AddComponent<CanvasGroup>();
        round.FadeToWhite.alpha = 0;
        round.WinCutscene = "Win";
        round.DelayVictoryTime = 1;
        round.Instructions = Make("Instructions", parent: ui);
        round.ProgressBoard = Make("Progress Board", parent: ui);
        // Five inactive stars at x 1 to 5 on the progress board.
        round.Stars = Many(5, i => Make("Star " + i, i, 0, round.ProgressBoard, active: false));

        tasks.inv = Assets.Inventory;
        tasks.RC = Assets.Recipes;
        tasks.Tick = Art("Tick");
        // Three anger marks at x 4, 5 and 6, all starting inactive.
        tasks.Anger = Many(3, i => Make("Anger " + i, 3 + i, 3.5f, active: false));
        tasks.UI_Anger = Many(3, i => Make("UI Anger " + i, i, 1, ui, active: false));
        // Five customers at x 6 to 10, each with an animator and no controller.
        tasks.CustomerFull = Many(5, i => Make("Customer " + i, 5 + i, 1, kitchen).Sprite("Customer").Animate());
        tasks.CustomerBubble = Many(5, i => Make("Customer Bubble " + i, 5 + i, 2.5f, kitchen));
        tasks.UI_Customer = Make("UI Customer", parent: ui).Animate();
        tasks.UI_Bubble = Many(4, i => Make("UI Bubble " + i, i, 2, ui));
        // Food and Feedback are built from the bubbles in order, so index i of each belongs to UI
        // bubble i, four in all.
        tasks.UI_Food = tasks.UI_Bubble.Select(b => Make("Food", parent: b).AddComponent<Image>()).ToArray();
        tasks.UI_Feedback = tasks.UI_Bubble.Select(b => Make("Feedback", parent: b).AddComponent<Image>()).ToArray();
        // With i from 1 to 4, the bubbles sit at x -1.5, -0.5, 0.5 and 1.5 relative to the chef.
        tasks.SpeechBubble = Many(4, i => Make("Speech Bubble " + i, i - 2.5f, 1.5f, chef));
        tasks.IngredientNeeded = tasks.SpeechBubble.Select(b => Make("Needed", parent: b).AddComponent<SpriteRenderer>()).ToArray();
        tasks.IngredientFeedback = tasks.SpeechBubble.Select(b => Make("Feedback", parent: b).AddComponent<SpriteRenderer>()).ToArray();
        tasks.AngryChef = chef.Animate(new RuntimeAnimatorController().State("AngryChef_Idle")
            .State("AngryChef_Angry", "IsAngry", 1).State("AngryChef_Cooking", "IsCooking", 2));
        tasks.Props = new[] { "Wok", "Pot", "Knife" }.Select(p => Make(p, 2, 1, kitchen).Sprite(p).Animate()).ToArray();
        tasks.CookingParticles = Many(3, i => Make("Cooking Particles " + i, 2, 2, kitchen, active: false).Particles(1));

        // The round starts at 61 seconds; WarningTime is 10.
        timer.TimeInSeconds = 61;
        timer.WarningTime = 10;
        timer.timeDecreaseOffLevel = 5;
        // A one-element array; its Text is added on the next line.
        timer.TimerText = new[] { Make("Timer Text", 0, 3, ui) };
        timer.TimerText[0].AddComponent<Text>();
        timer.Timer_Tick = Make("Timer Tick", parent: kitchen).AddComponent<AudioSource>();
        timer.Timer_Tick.clip = Sound("Tick");
        // The music source gets no clip here.
        timer.Bgm_audio = Make("Level Music", parent: kitchen).AddComponent<AudioSource>();

        Make("Ingredient Box", -8, 0.5f).Box(1, 1, true).Sprite("Ingredient Box").AddComponent<IngredientBox>();
        // The 24 by 8 box centred at (0, 4) spans x -12 to 12 and y 0 to 8, starting at the
        // kitchen floor's left edge.
        var boundary = Make("UI Boundary", 0, 4).Box(24, 8, true).AddComponent<UI_Boundary>();
        boundary.ExternalOverlay = overlay.GetComponent<Canvas>();
        boundary.FadeAmount = 0.05f;
    }

    /// <summary>
    /// The boss level: the first-generation enemies and the duck boss, with the respawn point
    /// fixed at the kitchen checkpoint.
    /// </summary>
    static void Final()
    {
        AudioLibrary();
        // Floor from x -22 to 8 with walls at both ends. Z4's trigger at -21 bounds the camera to
        // x -18 to 4.
        Ground("Floor", -22, 8);
        Wall(-22.5f);
        Wall(8.5f);
        Zone("Z4", -21, -18, 4);
        Make("KitchenCP", -18, 1.28f);
        // Solid hits, since the first-generation enemies here take hits by collision.
        Player(-18, 1.28f, solidHits: true);
        Camera(-18, 2, "Z4");

        // The spawner at x -10 holds three prefabs; the rice enemy and the duck below stay as
        // scene objects.
        var spawner = Make("Enemy Spawner", -10, 1).AddComponent<EnemySpawner>();
        spawner.enemies = new List<GameObject>
        {
            Engine.Prefab(Enemy<ChickenEnemy>("Chicken", "china_chicken", 1, Drop("ChinaChickenIngredient", "China Chicken Drop"), (c, box) => { c.maxHealth = 3; c.enemyAttackBox = box; }).gameObject),
            Engine.Prefab(Enemy<NoodleEnemy>("Noodle", "china_noodle", 1, Drop("ChinaNoodleIngredient", "Drop_6"), (n, box) => { n.maxHealth = 2; n.enemyAttackBox = box; }).gameObject),
            Engine.Prefab(Enemy<PigEnemy>("Pig", "china_pig", 1, Drop("ChinaPigIngredient", "drop_6"), (p, box) => { p.maxHealth = 3; p.enemyAttackBox = box; }).gameObject),
        };
        // The rice enemy receives a null box, so only its health is set.
        var rice = Enemy<RiceEnemy>("Rice", "china_rice", 1, Drop("ChinaRiceIngredient", "Rice Drop"), (r, box) => r.maxHealth = 2);
        rice.transform.position = new Vector3(-3, 1, 0);
        rice.riceProjectile = RiceShot();
        // A little under 2 tall, so the rays from its centre cross the player's feet collider.
        var duck = Enemy<DuckBossEnemy>("Duck Boss", "duck_boss", 1.8f, Drop("ChinaPigIngredient", "drop_6"), (d, box) => { d.maxHealth = 10; d.enemyAttackBox = box; });
        // The duck's box is 1.8 tall, so at y 1.5 its bottom starts at 0.6, above the floor; its
        // dynamic body drops it under gravity.
        duck.transform.position = new Vector3(2, 1.5f, 0);
        PauseMenu("Final");
    }
}

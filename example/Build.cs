// The host's part (see README): the assets, and objects wired as the Unity inspector would wire
// them, with blank named placeholders for art and sound. No game rule is written here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the shared ScriptableObject assets and offers chainable helpers that create GameObjects,
/// add components and set their fields and layers. Assets.Make creates four ingredients, one region
/// with three recipes, the recipe controller and the inventory, and keeps them in static fields
/// that the scene builders read later, so it has to run before any builder that wires
/// Assets.Recipes or Assets.Inventory. Most Build helpers return the GameObject so calls chain, as
/// in Make(...).Box(...).Sprite(...). Sprites and clips are cached by name in two static
/// dictionaries, so one name gives one shared object. Player, enemy, drop and projectile builders
/// combine these helpers and hand most results to Engine.Prefab.
/// </summary>
public static class Assets
{
    /// <summary>
    /// Null until Make runs, so anything that copies it into a script field before then copies
    /// null.
    /// </summary>
    public static RecipeController Recipes;
    /// <summary>
    /// Reaches the recipes through its rc field, which Make points at the same controller held in
    /// Recipes.
    /// </summary>
    public static Inventory Inventory;

    /// <summary>
    /// Made as the asset files would be loaded: currRecipe already holds China's recipes, as
    /// the asset was saved.
    /// </summary>
    public static void Make()
    {
        // The second argument is only a sprite cache key, and the dictionary compares keys
        // case-sensitively, so "Drop_6" and "drop_6" give two separate sprites.
        var rice = Ingredient("Rice", "Rice Drop");
        var noodles = Ingredient("Noodles", "Drop_6");
        var chicken = Ingredient("Chicken", "China Chicken Drop");
        var pork = Ingredient("Pork", "drop_6");
        var china = ScriptableObject.CreateInstance<Regions>();
        china.name = "China";
        // Ingredients are listed with repeats and kept that way: Chicken Rice holds rice, rice,
        // chicken, chicken, which is four entries of two kinds. Each of the three recipes uses
        // exactly two distinct ingredients.
        china.recipeList.Add(Recipe("Chicken Rice", rice, rice, chicken, chicken));
        china.recipeList.Add(Recipe("Pork Noodles", noodles, noodles, pork, pork));
        china.recipeList.Add(Recipe("Char Siu Rice", rice, rice, rice, pork));
        Recipes = ScriptableObject.CreateInstance<RecipeController>();
        Recipes.name = "Recipe Controller";
        Recipes.regionList.Add(china);
        // currRecipe receives references to the same recipe objects as the region's list, and
        // playerRecipe starts on the first of them, Chicken Rice.
        Recipes.currRecipe.AddRange(china.recipeList);
        Recipes.playerRecipe = china.recipeList[0];
        Inventory = ScriptableObject.CreateInstance<Inventory>();
        Inventory.name = "Inventory";
        Inventory.rc = Recipes;
    }

    /// <summary>
    /// The ingredient's sprite comes through Build.Art, so it is shared with every other caller
    /// that uses the same key.
    /// </summary>
    static Ingredients Ingredient(string name, string sprite)
    {
        var ingredient = ScriptableObject.CreateInstance<Ingredients>();
        ingredient.name = name;
        ingredient.sprite = Build.Art(sprite);
        return ingredient;
    }

    /// <summary>
    /// Every recipe gets the cooking method "Wok", and its cooked sprite is keyed by the recipe's
    /// own name.
    /// </summary>
    static Recipes Recipe(string name, params Ingredients[] ingredients)
    {
        var recipe = ScriptableObject.CreateInstance<Recipes>();
        recipe.name = name;
        recipe.cookingMethod = "Wok";
        recipe.CookedSprite = Build.Art(name);
        recipe.IngredientsList.AddRange(ingredients);
        return recipe;
    }
}

public static class Build
{
    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer. Ground and player layers serve both as
    /// layer indices and, shifted, as masks: 1 &lt;&lt; 8 is 256 and 1 &lt;&lt; 9 is 512.
    /// </summary>
    public const int IgnoreRaycastLayer = 2, GroundLayer = 8, PlayerLayer = 9;
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// The first call for a name fixes the sprite's size; later calls with that name get the cached
    /// sprite and their width and height are ignored.
    /// </summary>
    public static Sprite Art(string name, float width = 1, float height = 1)
    {
        if (!sprites.TryGetValue(name, out var sprite))
        {
            sprites[name] = sprite = Engine.MakeSprite(name, width, height);
        }
        return sprite;
    }

    /// <summary>
    /// Cached like Art, so every button's hover sound and the player's "Hover" entry in the audio
    /// library are one shared clip.
    /// </summary>
    public static AudioClip Sound(string name)
    {
        if (!clips.TryGetValue(name, out var clip))
        {
            clips[name] = clip = Engine.MakeAudioClip(name);
        }
        return clip;
    }

    /// <summary>
    /// x and y are local to the parent.
    /// </summary>
    public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = null, bool active = true)
    {
        // x and y become the local position only because the parent is set first: the parent
        // setter keeps the world position, which the next assignment then overwrites.
        var go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        // A null tag keeps the tag a new GameObject already has.
        go.tag = tag ?? go.tag;
        // Activation comes last, so an inactive object is still fully built; the chained helpers
        // after it add components to an object that is only hidden.
        go.SetActive(active);
        return go;
    }

    public static GameObject Sprite(this GameObject go, string art, float width = 1, float height = 1)
    {
        // Adds a new SpriteRenderer on each call, so calling it twice on one object adds two.
        go.AddComponent<SpriteRenderer>().sprite = Art(art, width, height);
        return go;
    }

    public static GameObject Box(this GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Solid unless trigger is passed, so walls, ground and thorns block, while pickups, zones
        // and attack boxes only overlap.
        box.isTrigger = trigger;
        return go;
    }

    public static GameObject Body(this GameObject go, RigidbodyType2D type = RigidbodyType2D.Dynamic, float gravity = 1)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        body.gravityScale = gravity;
        // Rotation is always frozen, so collisions can push a body around but never tip it over.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        return go;
    }

    public static GameObject Particles(this GameObject go, float duration)
    {
        // Only the duration of the main module is set; every other particle setting stays at its
        // default.
        var main = go.AddComponent<ParticleSystem>().main;
        main.duration = duration;
        return go;
    }

    /// <summary>
    /// Returns the Animator, not the GameObject, so it ends a chain. A null controller is allowed,
    /// as the kitchen's customers use.
    /// </summary>
    public static Animator Animate(this GameObject go, RuntimeAnimatorController controller = null)
    {
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    public static T[] Many<T>(int count, Func<int, T> make)
    {
        // Indices run from 1 to count, not from 0: Many(5, i => ...) calls make with 1, 2, 3, 4
        // and 5, which the kitchen uses directly as x positions.
        return Enumerable.Range(1, count).Select(make).ToArray();
    }

    /// <summary>
    /// Ground with its edges at left and right and its top at top.
    /// </summary>
    public static GameObject Ground(string name, float left, float right, float top = 0)
    {
        // The box is 2 tall and centred at top - 1, so its upper edge lies exactly at top. For
        // example, Ground("Ground", -10, 60) sits at x 25, y -1, is 70 wide and spans x -10 to 60
        // with its top at 0.
        var ground = Make(name, (left + right) / 2, top - 1, tag: "Ground").Box(right - left, 2).Sprite("Ground");
        // On the ground layer, so masks built as 1 << GroundLayer, like the first-generation
        // enemies' groundLayer, find it.
        ground.layer = GroundLayer;
        return ground;
    }

    /// <summary>
    /// A solid wall standing on the ground at x, so that nothing runs off the ground's end. It
    /// ignores rays, so the enemies' ledge checks still see the ground end.
    /// </summary>
    public static void Wall(float x, float top = 0)
    {
        // The wall is 1 wide and 20 tall, centred at top + 10, so it rises from top to top + 20.
        // Wall(-10.5f) therefore spans x -11 to -10 and meets the edge of a ground that starts at
        // -10.
        Make("Wall", x, top + 10).Box(1, 20).layer = IgnoreRaycastLayer;
    }

    public static Camera Camera(float x, float y, string zone)
    {
        // The bounds are found by name, so Zone must already have made "<zone> Min" and "<zone>
        // Max". Otherwise GameObject.Find returns null and reading .transform throws.
        var go = Make("Main Camera", x, y, tag: "MainCamera");
        // Set again in world space with z -10, so the camera sits in front of the sprites, which
        // all stand at z 0.
        go.transform.position = new Vector3(x, y, -10);
        var follow = go.AddComponent<CameraBehaviour>();
        follow.minPos = GameObject.Find(zone + " Min").transform;
        follow.maxPos = GameObject.Find(zone + " Max").transform;
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// The camera bounds that PlayerBehaviour switches to when the player enters the trigger.
    /// </summary>
    public static void Zone(string zone, float trigger, float minX, float maxX, float minY = 1, float maxY = 4, float width = 1)
    {
        // The trigger box is 6 tall at y 2, so it spans y -1 to 5. It is 1 wide unless width is
        // given, as the kitchen's width of 22 is.
        Make(zone + " Trigger", trigger, 2).Box(width, 6, true);
        // Min and Max are empty marker objects; only their positions matter, and their names tie
        // them to the zone's name.
        Make(zone + " Min", minX, minY);
        Make(zone + " Max", maxX, maxY);
    }

    public static AudioLibrary AudioLibrary()
    {
        var library = Make("Audio Library", tag: "AudioLibrary").AddComponent<AudioLibrary>();
        // Each list keeps the order of the names given here.
        library.PlayerAudio = Sounds("Walk", "Jump", "Hover", "Attack", "Attack1", "Attack2", "Attack3", "Got_Hit", "Chopsticks", "Death");
        // Crosses four enemy names with four actions, enemy first, giving 16 clips: ChickenDetect,
        // ChickenHit, ChickenDeath, ChickenAttack, then RiceDetect and so on.
        library.EnemyAudio = Sounds(new[] { "Chicken", "Rice", "Noodle", "Pig" }.SelectMany(e => new[] { "Detect", "Hit", "Death", "Attack" }.Select(a => e + a)).ToArray());
        library.NPCAudio = Sounds("Bell", "Cooking", "Argh", "StarEffect");
        library.BgAudio = Sounds("Kitchen_Bgm", "level1", "level2", "level3", "level4", "level5");
        return library;
    }

    static List<Sounds> Sounds(params string[] names)
    {
        // Each entry's name is also its clip's cache key.
        return names.Select(n => new Sounds { name = n, sound = Sound(n) }).ToList();
    }

    public static GameObject Button(string name, GameObject parent, Action onClick)
    {
        var go = Make(name, parent: parent);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        // Every button gets the one cached "Hover" clip.
        go.AddComponent<OnSelectButton>().Hovering = Sound("Hover");
        return go;
    }

    public static EventSystem EventSystem()
    {
        return Make("EventSystem").AddComponent<EventSystem>();
    }

    public static PauseBehaviour PauseMenu(string tryAgainLevel)
    {
        // Each scene that has a pause menu gets its event system here, so such a scene needs no
        // EventSystem call of its own.
        var events = EventSystem();
        var canvas = Make("Pause Canvas");
        canvas.AddComponent<Canvas>();
        var pause = canvas.AddComponent<PauseBehaviour>();
        pause.TryAgainLevel = tryAgainLevel;
        // The three panels start inactive, and so do the buttons under them; the command host's
        // click only finds buttons active in the hierarchy, so these can't be clicked until a
        // panel is shown.
        pause.pausePanel = Make("Pause Panel", parent: canvas, active: false);
        pause.confirmQuitPanel = Make("Confirm Quit Panel", parent: canvas, active: false);
        pause.gameOverScreen = Make("Game Over Screen", parent: canvas, active: false);
        pause.resumeButton = Button("Resume", pause.pausePanel, pause.ResumeGame);
        // The Quit and No buttons are not kept in fields; they are reached only through their
        // click listeners.
        Button("Quit", pause.pausePanel, pause.QuitGame);
        pause.yesButton = Button("Yes", pause.confirmQuitPanel, pause.YesQuit);
        Button("No", pause.confirmQuitPanel, pause.NoQuit);
        pause.tryAgainButton = Button("Try Again", pause.gameOverScreen, pause.TryAgain);
        // Resume is the object the event system selects first.
        events.firstSelectedGameObject = pause.resumeButton;
        return pause;
    }

    /// <summary>
    /// The player, its punch box, dust, hit effects and recipe panel. Where solidHits, the punch
    /// box and chopsticks are solid, as the first-generation enemies take hits by collision.
    /// </summary>
    public static GameObject Player(float x, float y, bool solidHits = false)
    {
        var player = Make("Player", x, y, tag: "Player").Body().Sprite("Boru", 1, 2);
        player.layer = PlayerLayer;
        // At the feet: CheckGround casts down from just below the pivot by the radius and 0.78.
        var feet = player.AddComponent<CircleCollider2D>();
        // With radius 0.5 and offset -0.78, the circle's bottom lies 1.28 below the pivot. That is
        // why the spawns stand at y 1.28 above ground whose top is 0.
        feet.radius = 0.5f;
        feet.offset = new Vector2(0, -0.78f);
        // The punch states show PunchBox for 0.5, 0.5 and 0.6 seconds, the same lengths as the
        // Player_Punch clips built by Attack below.
        player.Animate(new RuntimeAnimatorController().State("Player_Idle")
            .State("Player_Punch1", null, 0.5f, "PunchBox").State("Player_Punch2", null, 0.5f, "PunchBox")
            .State("Player_Punch3", null, 0.6f, "PunchBox").State("Player_Throwing", null, 0.3f).State("Player_SitIdle", "playerSit"));
        // The punch box starts inactive at local (1.1, -0.78), the height of the feet, and is a
        // trigger unless solidHits is set.
        var punch = Make("PunchBox", 1.1f, -0.78f, player, "PlayerPunchBox", false).Box(1.6f, 0.8f, !solidHits);
        punch.AddComponent<PigDamage>();
        // Starts inactive and is handed to DustTrail's PS at the end.
        var dust = Make("Dust Trail", 0, -0.5f, player, active: false).Particles(1);

        var panel = Make("Recipe Panel", 0, 2, player, active: false);
        panel.AddComponent<Canvas>();
        var pb = player.AddComponent<PlayerBehaviour>();
        pb.jumpForce = 10;
        pb.recipePanel = panel;
        // The panel has two ingredient slots at x -1 and 1, each with a count 0.5 below it. This
        // fits the assets, where every recipe uses exactly two kinds of ingredient.
        pb.finalName = Make("Recipe Name", 0, 1, panel).AddComponent<Text>();
        pb.ing1 = Make("Ingredient 1", -1, 0, panel).AddComponent<Image>();
        pb.ing2 = Make("Ingredient 2", 1, 0, panel).AddComponent<Image>();
        pb.ingNo1 = Make("Ingredient 1 Count", -1, -0.5f, panel).AddComponent<Text>();
        pb.ingNo2 = Make("Ingredient 2 Count", 1, -0.5f, panel).AddComponent<Text>();
        // Copies the static assets, so Assets.Make must have run first.
        pb.rc = Assets.Recipes;
        pb.inv = Assets.Inventory;
        pb.playerGotHitEffect = Make("Hit Effect", 0, 0, player, active: false).Particles(1);
        pb.playerStunEffect = Make("Stun Effect", 0, 1, player, active: false).Particles(1);

        var combat = player.AddComponent<PlayerCombat>();
        // A chain of three: Punch1 links to Punch2, Punch2 to Punch3, and Punch3 links nowhere.
        // Only Punch1 can start it, and every attack reads the "Fire1" input.
        combat.attacksList = new List<PlayerAttack> { Attack("Punch1", 0.5f, "Punch2"), Attack("Punch2", 0.5f, "Punch3"), Attack("Punch3", 0.6f) };
        combat.initialAttack = new List<string> { "Punch1" };
        // The chopsticks get a body with no gravity and a box that is a trigger unless solidHits.
        // The component is added to the object that Engine.Prefab returns.
        combat.chopstick = Engine.Prefab(Make("Chopsticks", tag: "SwingingChopsticks").Body(gravity: 0).Box(1.2f, 1, !solidHits).Sprite("Chopsticks"));
        combat.chopstick.AddComponent<ChopstickProjectile>();
        player.AddComponent<DustTrail>().PS = dust;
        return player;
    }

    static PlayerAttack Attack(string name, float length, params string[] links)
    {
        // The clip is named "Player_" + name, so Punch1's clip is Player_Punch1, the same name as
        // its animator state.
        return new PlayerAttack { attackName = name, animation = Engine.MakeAnimationClip("Player_" + name, length), input = "Fire1", links = links.ToList() };
    }

    /// <summary>
    /// A dropped ingredient: falls, and freezes on the ground.
    /// </summary>
    public static GameObject Drop(string tag, string art)
    {
        // The drop is named after its art and has a dynamic body with a 0.6 trigger box.
        var drop = Make(art, tag: tag).Body().Box(0.6f, 0.6f, true).Sprite(art);
        drop.AddComponent<IngredientDropBehav>().timeOut = 15;
        return Engine.Prefab(drop);
    }

    /// <summary>
    /// The states of an enemy's animator: a state per bool, the hit and attack ones with a
    /// clip, the attack one showing the named children.
    /// </summary>
    static RuntimeAnimatorController EnemyStates(string prefix, params string[] attackShows)
    {
        // Each state after idle is tied to the bool named next to it. Hit has a 0.3 clip and
        // attack a 0.5 clip. First-generation enemies pass no names, so their attack state shows
        // no child.
        return new RuntimeAnimatorController().State(prefix + "_idle").State(prefix + "_death", "Death")
            .State(prefix + "_hit", "Hit", 0.3f).State(prefix + "_attack", "Attack", 0.5f, attackShows)
            .State(prefix + "_angry", "IdleAngry").State(prefix + "_run", "Chasing").State(prefix + "_walk", "Patrol").State(prefix + "_idle2", "Idle");
    }

    /// <summary>
    /// A second-generation enemy prefab: body, collider, animator, its effects and its drop.
    /// </summary>
    public static T Enemy2<T>(string name, string animation, string dropTag, string dropArt, Action<GameObject> parts = null) where T : EnemyBehaviour2
    {
        // Only PigEnemy22 is tagged "PigEnemy"; every other type is tagged "Enemy".
        var enemy = Make(name, tag: typeof(T) == typeof(PigEnemy22) ? "PigEnemy" : "Enemy").Body().Sprite(name);
        enemy.AddComponent<CircleCollider2D>().radius = 0.5f;
        // parts runs before the animator, the script and the effect children are added. Its
        // children are therefore the enemy's first children, and they already exist when T is
        // added.
        parts?.Invoke(enemy);
        // The attack state shows a child named AttackBox, which of the builders here only
        // Chicken2's parts creates.
        enemy.Animate(EnemyStates(animation, "AttackBox"));
        var script = enemy.AddComponent<T>();
        // The mask holds only the player layer: 1 << 9 = 512.
        script.hitLayer = 1 << PlayerLayer;
        // The effects start inactive as children of the enemy: detect and stun 1 above it, hit and
        // explosion at its centre.
        script.enemyDetectEffect = Make("Detect Effect", 0, 1, enemy, active: false);
        script.enemyStunEffect = Make("Stun Effect", 0, 1, enemy, active: false);
        script.enemyHitEffect = Make("Hit Effect", 0, 0, enemy, active: false);
        script.explosionEffect = Make("Explosion", 0, 0, enemy, active: false).Particles(0.5f);
        script.ingredientDrop = Drop(dropTag, dropArt);
        // The result of Engine.Prefab is not used; the enemy's script is returned, and callers
        // reach the object through its gameObject.
        Engine.Prefab(enemy);
        return script;
    }

    public static GameObject RiceShot()
    {
        // A kinematic trigger shot, so it is not pulled by gravity and overlaps rather than
        // collides.
        var shot = Make("Rice Shot", tag: "RiceProjectile").Body(RigidbodyType2D.Kinematic).Box(0.5f, 0.5f, true).Sprite("Rice Shot");
        shot.AddComponent<ProjectileBehaviour>().riceParticle = Engine.Prefab(Make("Rice Particle").Particles(0.1f));
        return Engine.Prefab(shot);
    }

    public static RiceEnemy2 Rice2()
    {
        var rice = Enemy2<RiceEnemy2>("Rice Enemy", "china_rice", "ChinaRiceIngredient", "Rice Drop");
        // Set after Enemy2 has passed the enemy to Engine.Prefab, on that same returned script.
        rice.riceProjectile = RiceShot();
        return rice;
    }

    public static NoodleEnemy2 Noodle2()
    {
        // The wind attack is an inactive kinematic trigger child, 1 by 1.5 in size.
        return Enemy2<NoodleEnemy2>("Noodle Enemy", "china_noodle", "ChinaNoodleIngredient", "Drop_6",
            e => Make("WindEnemyAttack", 0, 0, e, active: false).Body(RigidbodyType2D.Kinematic).Box(1, 1.5f, true).Sprite("Wind"));
    }

    public static ChickenEnemy2 Chicken2()
    {
        // Captured by the lambda and filled when Enemy2 runs parts, so it holds the box by the
        // time it is assigned below.
        GameObject box = null;
        var chicken = Enemy2<ChickenEnemy2>("Chicken Enemy", "china_chicken", "ChinaChickenIngredient", "China Chicken Drop",
            e => box = Make("AttackBox", 0, 0, e, "EnemyAttackBox", false).Box(3, 1, true));
        chicken.attackBox = box;
        return chicken;
    }

    public static PigEnemy2Old GroundPig()
    {
        // Shares the flying pig's animation prefix, drop tag and drop art.
        return Enemy2<PigEnemy2Old>("Ground Pig Enemy", "china_pig", "ChinaPigIngredient", "drop_6");
    }

    /// <summary>
    /// The flying pig, its chasing triangle first and its attack triangle, both below it.
    /// </summary>
    public static PigEnemy22 FlyingPig()
    {
        return Enemy2<PigEnemy22>("Flying Pig Enemy", "china_pig", "ChinaPigIngredient", "drop_6", e =>
        {
            // Gravity is turned off here, after Body() has set it to 1, because parts runs later.
            e.GetComponent<Rigidbody2D>().gravityScale = 0;
            // Made first, so the chasing triangle is the pig's first child and the attack triangle
            // the second.
            Sight("ChasingTriangle", e, 8, 7);
            Sight("AttackTriangle", e, 4, 5);
        });
    }

    static void Sight(string name, GameObject pig, float width, float depth)
    {
        var triangle = Make(name, parent: pig);
        // On the Ignore Raycast layer, so rays pass through the sight triangles.
        triangle.layer = IgnoreRaycastLayer;
        var shape = triangle.AddComponent<PolygonCollider2D>();
        // The apex is at the pig's pivot and the base lies depth below, width wide. The chasing
        // triangle's base runs from x -4 to 4 at y -7; the attack triangle's from -2 to 2 at y -5.
        shape.points = new[] { new Vector2(0, 0), new Vector2(-width / 2, -depth), new Vector2(width / 2, -depth) };
        shape.isTrigger = true;
        triangle.AddComponent<PigSight>();
    }

    /// <summary>
    /// A first-generation enemy. Its first child is its attack box (where it has one) and the
    /// next holds the health bar, as its Start expects.
    /// </summary>
    public static T Enemy<T>(string name, string animation, float size, GameObject drop, Action<T, GameObject> wire) where T : BaseEnemyBehaviour
    {
        // A square box collider and sprite, both size across.
        var enemy = Make(name, tag: "Enemy").Body().Box(size, size).Sprite(name, size, size);
        enemy.Animate(EnemyStates(animation));
        GameObject box = null;
        // RiceEnemy gets no attack box, so its health object is its first child and wire receives
        // a null box.
        if (typeof(T) != typeof(RiceEnemy))
        {
            box = Make("Attack Box", 0, 0, enemy, "EnemyAttackBox", false).Box(1, 1, true).Sprite("Attack Box");
        }
        // The health holder sits size above the enemy's pivot.
        var health = Make("Health", 0, size, enemy);
        health.AddComponent<Canvas>();
        Make("Health Bar", parent: health).AddComponent<Image>();
        var script = enemy.AddComponent<T>();
        // Masks: 1 << 9 = 512 for the player and 1 << 8 = 256 for the ground.
        script.hitLayerOnly = 1 << PlayerLayer;
        script.groundLayer = 1 << GroundLayer;
        script.drop = drop;
        // The explosion is its own prefab, not a child, carrying ParticleDestroy.
        script.explosion = Engine.Prefab(Make("Explosion").Particles(0.5f));
        script.explosion.AddComponent<ParticleDestroy>();
        // wire runs last, after the script's fields are set, so the caller can set health and the
        // attack box. Enemy itself makes no prefab; the caller decides.
        wire(script, box);
        return script;
    }
}

/*
 * Runs one kitchen round: it picks recipes, tracks level, score and anger, and decides win and
 * loss. Tasklist, on the same GameObject, counts matching ingredients into IngredientSubmitted.
 * CookAndServe polls that count each frame and, at four, starts cooking; ResetCookDelay then
 * advances the level and restarts the Timer. When time runs out, Timer calls IncreaseAnger, which
 * plays a transition, and FailTransitionReset then returns the player and deals a new recipe.
 * Tasklist reads the ingredient names, sprites and counts from the public fields every frame to
 * draw the chef's bubble and the progress UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class BaseCampController : MonoBehaviour
{
    public RecipeController rc;
    public GameObject UI_progress;
    public GameObject TransitionCanvas;
    public AudioLibrary Lib;

    private Timer timer;
    private Tasklist TL;

    public float ResetDelaySeconds;
    public GameObject player;
    public GameObject resetLocationObject;

    [Header("Particles and SceneTransitions")]
    public GameObject Fail_AngerTransition;
    public CanvasGroup FadeToWhite;
    public string WinCutscene;
    public string LoseCutscene;
    public float DelayVictoryTime;

    [Header("ProgressBoard")]
    public GameObject[] Stars;
    /// <summary>
    /// Starts at -1 so no star shows until the first dish is served. Each served dish lights
    /// Stars[score], so Stars needs one entry per level up to maxLevel.
    /// </summary>
    int score;

    [Header("OneTimeInstructions")]
    public GameObject Instructions;
    public GameObject ProgressBoard;
    private bool CompleteInstructions;

    //Score in progress
    [HideInInspector]
    public string Ing1_name;
    [HideInInspector]
    public string Ing2_name;
    [HideInInspector]
    public int Ing1_amt;
    [HideInInspector]
    public int Ing2_amt;
    [HideInInspector]
    public Sprite Ing1_sprite;
    [HideInInspector]
    public Sprite Ing2_sprite;
    [HideInInspector]
    public int level;
    [HideInInspector]
    public int maxLevel;
    [HideInInspector]
    public int anger;

    //UI_visible
    [HideInInspector]
    public bool UI_Visible;

    CameraBehaviour cB;

    //Var in Awake and Start is used before Update to prevent Null Reference
    private void Awake()
    {
        timer = this.gameObject.GetComponent<Timer>();
        TL = this.gameObject.GetComponent<Tasklist>();

        if(player == null)
        {
            // This lookup runs only when no player is assigned in the Inspector; ResetLocation
            // moves whichever object ends up here.
            player = FindObjectOfType<PlayerBehaviour>().gameObject;
        }
        
        // Both canvases render through the main camera on the Player sorting layer. The progress
        // canvas uses order 7, which sorts it above lower orders on that layer.
        TransitionCanvas.GetComponent<Canvas>().worldCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        UI_progress.GetComponent<Canvas>().worldCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        TransitionCanvas.GetComponent<Canvas>().sortingLayerName = "Player";

        UI_progress.GetComponent<Canvas>().sortingLayerName = "Player";
        UI_progress.GetComponent<Canvas>().sortingOrder = 7;

        GetNewRecipe();

        level = 1;
        maxLevel = 5;
        score = -1;
        anger = 0;

        CompleteInstructions = false;
        ProgressBoard.SetActive(false);

        FirstBootChecker.FirstBoot = false;
    }

    private void Start()
    {
        cB = FindObjectOfType<CameraBehaviour>();
        //Timer is paused to allow for instructions
        timer.timePaused = true;
    }

    private void Update()
    {
        // This runs only once. The first key press hides the instructions, starts the countdown
        // and shows the progress board, and CompleteInstructions stops later presses from
        // repeating it.
        if (Input.anyKeyDown && !CompleteInstructions)
        {
            Instructions.SetActive(false);
            CompleteInstructions = true;
            timer.timePaused = false;

            ProgressBoard.SetActive(true);
        }

        ToggleEntireUI();
        UpdateProgress();
        LoseGame();
        WinGame();
        CookAndServe();
        CheatCodes();
    }

    //Feed this into Chef and UI.............. 
    private void GetNewRecipe()
    {
        // Splits the selected recipe into at most two kinds. The first ingredient name met goes to
        // Ing1 and every other name to Ing2, each with a count. For example Rice, Pork, Rice, Pork
        // gives Ing1 Rice ×2 and Ing2 Pork ×2. A third distinct name would overwrite Ing2's name
        // and sprite while still adding to its count. The names and counts are cleared first
        // because the loop accumulates.
        rc.RecipeSelection();
        Ing1_name = null;
        Ing2_name = null;
        Ing1_amt = 0;
        Ing2_amt = 0;

        foreach (Ingredients recipeIng in rc.playerRecipe.IngredientsList)
        {
            if (Ing1_name == null || Ing1_name == recipeIng.name)
            {
                Ing1_name = recipeIng.name;
                Ing1_sprite = recipeIng.sprite;
                Ing1_amt += 1;
            }
            else
            {
                Ing2_name = recipeIng.name;
                Ing2_sprite = recipeIng.sprite;
                Ing2_amt += 1;
            }
        }
    }

    /// <summary>
    /// Polled each frame. Tasklist.SubmitIngredient recounts IngredientSubmitted on every box
    /// touch, so this fires on the touch that makes all four slots match. The count is zeroed here
    /// at once so the next frame does not start a second cook.
    /// </summary>
    private void CookAndServe()
    {
        //If all 4 ingredients are submitted
        if (TL.IngredientSubmitted == 4)
        {
            // Paused so the countdown cannot expire while the chef cooks; Timer.ResetTimer in
            // ResetCookDelay unpauses it.
            timer.timePaused = true;

            //Reset Submission count to 0
            TL.IngredientSubmitted = 0;
            TL.ChefCooking = true;

            //Clear inventory
            TL.inv.Reset();

            GetNewRecipe();

            //Freeze Motion
            Invoke("FreezePlayerMovement", 0.5f);
            // The player is frozen half a second after the dish is accepted and released in
            // ResetCookDelay. If ResetDelaySeconds were under 0.5, the freeze would run after the
            // release and leave the player frozen.
            Invoke("ResetCookDelay", ResetDelaySeconds);
        }
    }

    private void FreezePlayerMovement()
    {
        PlayerBehaviour.playerMovement = false;
    }

    //To also reset level progress
    private void ResetCookDelay()
    {
        // The order here matters. CustomerFullAnimation reads level before IncreaseLevel, so it
        // marks the customer just served. ResetTimer runs afterwards, so its duration and music
        // use the new level. For example, finishing level 2 sets score to 1, fills CustomerFull[1]
        // and then makes level 3.
        score++;
        TL.CustomerFullAnimation();

        IncreaseLevel();
        TL.ResetObjects();
        timer.ResetTimer();

        //unfreeze
        PlayerBehaviour.playerMovement = true;

        // The sound plays at the star that UpdateProgress lights for this score.
        Lib.GetAudio(Lib.NPCAudio, "StarEffect", Stars[score].transform);

        foreach (GameObject props in TL.CookingParticles)
        {
            props.SetActive(false);
        }
    }
    //Increases the requirement by 1
    public void IncreaseLevel()
    {
        level += 1;
    }

    //When the time runs out
    public void IncreaseAnger()
    {
            // Timer calls this each time the countdown drops below 1. Resetting the timer right
            // away lifts it back above 1, so each expiry adds one anger point. FailTransitionReset
            // runs once the particle effect's duration has passed.
            anger += 1;
            Fail_AngerTransition.SetActive(true);

            timer.ResetTimer();
            Invoke("FailTransitionReset", Fail_AngerTransition.GetComponent<ParticleSystem>().main.duration);
    }

    //Useful when player loses all lives or fails to cook
    private void FailTransitionReset()
    {
        Fail_AngerTransition.SetActive(false);
        TL.ChefIsAngry = true;
        Lib.GetAudio(Lib.NPCAudio, "Argh", TL.AngryChef.gameObject.transform);
        // The timer kept running during the transition, so the transition's length is added back
        // to restore that time.
        timer.timer += Fail_AngerTransition.GetComponent<ParticleSystem>().main.duration;

        // Returns the player to the kitchen, deals a new recipe and clears submitted progress and
        // held items, so a failed order starts from scratch.
        ResetLocation();
        GetNewRecipe();
        TL.IngredientSubmitted = 0;
        TL.inv.Reset();

        TL.ResetObjects();
        
    }

    private void WinGame()
    {
        // Once level passes maxLevel (after the fifth dish when maxLevel is 5), every frame
        // schedules another 0.01 alpha step after DelayVictoryTime. After that first delay, the
        // fade gains about 0.01 per frame, and the win scene loads on the first frame alpha
        // reaches 1.
        if(level > maxLevel)
        {
            if(FadeToWhite.alpha != 1)
            {
                Invoke("DelayFadetoWhite", DelayVictoryTime);
            }
        }
        if (level > maxLevel)
        {
            if (FadeToWhite.alpha >= 1)
            {
                SceneManager.LoadScene(WinCutscene);
            }
        }
    }

    private void DelayFadetoWhite()
    {
        FadeToWhite.alpha += 0.01f;
    }

    private void LoseGame()
    {
        //anger animation and scene
        if (anger == 3)
        {
            // While anger stays at 3 this runs each frame. It schedules LoseGameDelay to set the
            // static PauseBehaviour.GameOver flag half a second before the particle effect ends.
            Fail_AngerTransition.SetActive(true);
            Invoke("LoseGameDelay", Fail_AngerTransition.GetComponent<ParticleSystem>().main.duration - 0.5f);
        }
    }

    private void LoseGameDelay()
    {
        PauseBehaviour.GameOver = true;
    }

    public void ResetLocation()
    {
        // The camera bounds are also pointed back at the kitchen objects, found by name, so the
        // camera is limited to the kitchen after the move.
        player.transform.position = resetLocationObject.transform.position;

        cB.minPos = GameObject.Find("Kitchen Min").transform;
        cB.maxPos = GameObject.Find("Kitchen Max").transform;
    }

    private void ToggleEntireUI()
    {
        // Copies UI_Visible, which UI_Boundary sets on trigger enter and exit, into Tasklist and
        // the progress canvas every frame.
        if (UI_Visible)
        {
            TL.UI_active = true;
            UI_progress.SetActive(true);
        }
        else
        {
            TL.UI_active = false;
            UI_progress.SetActive(false);
        }
    }

    private void UpdateProgress()
    {
        if (score >= 0)
        {
            Stars[score].SetActive(true);
        }
    }

    private void CheatCodes()
    {
        // Debug keys: 1 adds one of each ingredient, 2 restarts the countdown, 3 drains it and 4
        // returns the player to the kitchen.
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            TL.inv.noodlesHeld += 1;
            TL.inv.chickenHeld += 1;
            TL.inv.riceHeld += 1;
            TL.inv.porkHeld += 1;
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            timer.ResetTimer();
        }

        //if held down, decrease timer by 10 seconds every frame
        if (Input.GetKey(KeyCode.Alpha3) || Input.GetKey(KeyCode.Keypad3))
        {
            // Going below 1 sends the timer through its expiry path, so holding this key adds
            // anger.
            timer.timer -= 10;
        }

        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            ResetLocation();
        }
    }
}

/*
 * Draws the chef's speech bubble and the progress UI each frame from BaseCampController's recipe
 * fields and the player's Inventory, and drives the chef, prop and customer animations.
 * SubmitIngredient, called from IngredientBox, counts satisfied slots into IngredientSubmitted,
 * which BaseCampController polls to start cooking. BaseCampController raises ChefCooking and
 * ChefIsAngry, and this class clears each one once its animation state is reached. The slot arrays
 * are indexed in parallel, so IngredientFeedback, UI_Food, UI_Feedback, SpeechBubble and UI_Bubble
 * each need at least as many entries as IngredientNeeded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tasklist : MonoBehaviour
{
    //ChefCooking
    public bool ChefCooking;
    public bool ChefIsAngry;
    public Inventory inv;
    public RecipeController RC;
    public BaseCampController BCC;
    private Timer timer;

    [Header("Gameplay Feedbacks")]
    public Sprite Tick;
    public GameObject[] Anger;
    public Animator[] CustomerFull;

    [Header("UI_Progress Elements")]
    public GameObject[] UI_Bubble;
    public Image[] UI_Food;
    public Image[] UI_Feedback;
    public Animator UI_Customer;
    public GameObject[] UI_Anger;

    [Header("Chef Speech Bubble Elements")]
    //Slots to hold gameobject that will be activated and deactivated
    public GameObject[] SpeechBubble;
    public SpriteRenderer[] IngredientNeeded;
    public SpriteRenderer[] IngredientFeedback;

    [Space(5f)]
    public Animator AngryChef;
    public Animator[] Props;

    [Header("Actual Customer Speech")]
    public GameObject[] CustomerBubble;

    [Header("Particles")]
    public GameObject[] CookingParticles;

    [HideInInspector]
    public int IngredientSubmitted;
    [HideInInspector]
    public bool UI_active;

    private void Awake()
    {
        ChefCooking = false;
        ChefIsAngry = false;
        inv.Reset();
        // BaseCampController and Timer are expected on this same GameObject; this assignment
        // replaces any BCC set in the Inspector.
        BCC = this.gameObject.GetComponent<BaseCampController>();
        timer = this.gameObject.GetComponent<Timer>();
    }

    private void Start()
    {
        foreach (GameObject gameObject in Anger)
        {
            gameObject.SetActive(false);
        }

        foreach (GameObject gameObject in UI_Anger)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // LoadRecipe runs before CheckIngredientHeld, so the ticks match this frame's needed
        // sprites. TimerPaused runs after UpdateBasedOffLevel, so it can hide the customer bubble
        // that method just showed.
        LoadRecipe();
        UpdateBasedOffLevel();
        UpdateAngryChef();
        UpdateChefIsAngry();
        toggleAnger();
        CheckIngredientHeld();
        TimerPaused();
    }

    private void UpdateAngryChef()
    {
        if (ChefCooking)
        {
            AngryChef.SetBool("IsCooking", true);
            foreach (Animator anim in Props)
            {
                anim.SetBool("IsTouching", true);
            }
        }

        //Fixes only half animation. Build in delay to complete after transition
        if (ChefCooking)
        {
            // IsCooking stays set until the animator reaches the cooking state. Then the sounds
            // play and the props start at 0.15 s, 0.9 s and 2.5 s, in the order 0, 2, 1. Both
            // flags are then cleared, so this block runs once per dish.
            if (AngryChef.GetCurrentAnimatorStateInfo(0).IsName("AngryChef_Cooking"))
            {
                BCC.Lib.GetAudio(BCC.Lib.NPCAudio, "Cooking", AngryChef.gameObject.transform);
                BCC.Lib.GetAudio(BCC.Lib.BgAudio, "Kitchen_Bgm", AngryChef.gameObject.transform);
                Invoke("DelayPropAnimation0", 0.15f);
                Invoke("DelayPropAnimation2", 0.9f);
                Invoke("DelayPropAnimation1", 2.5f);
                AngryChef.SetBool("IsCooking", false);
                ChefCooking = false;
            }
        }
    }
    //True for 1 frame
    private void UpdateChefIsAngry()
    {
        if (ChefIsAngry)
        {
            AngryChef.SetBool("IsAngry", true);
        }

        if (ChefIsAngry)
        {
            // Same pattern as cooking: IsAngry is held until the angry state is entered, then both
            // flags clear so the reaction plays once per failure.
            if (AngryChef.GetCurrentAnimatorStateInfo(0).IsName("AngryChef_Angry"))
            {
                AngryChef.SetBool("IsAngry", false);
                ChefIsAngry = false;
            }
        }
    }
    private void DelayPropAnimation0()
    {
        Props[0].SetBool("InUse", true);
        CookingParticles[0].SetActive(true);
    }
    private void DelayPropAnimation1()
    {
        Props[1].SetBool("InUse", true);
        CookingParticles[1].SetActive(true);
    }

    private void DelayPropAnimation2()
    {
        Props[2].SetBool("InUse", true);
        CookingParticles[2].SetActive(true);
    }

    public void CustomerFullAnimation()
    {
        // level is 1-based, so customer N is at index N-1. The guard avoids indexing past the
        // array once level exceeds maxLevel.
        if (BCC.level <= BCC.maxLevel)
        {
            CustomerFull[BCC.level-1].SetBool("IsFull", true);
        }
    }
    //Can be calibrated to the animator of the customer
    private void UpdateBasedOffLevel()
    {
        // All five customer flags are cleared first so only the current level's flag is true; a
        // level outside 1 to 5 leaves all five false.
        if (UI_active)
        {
            UI_Customer.SetBool("Customer1", false);
            UI_Customer.SetBool("Customer2", false);
            UI_Customer.SetBool("Customer3", false);
            UI_Customer.SetBool("Customer4", false);
            UI_Customer.SetBool("Customer5", false);

            switch (BCC.level)
            {
                case 1:
                    UI_Customer.SetBool("Customer1", true);
                    break;
                case 2:
                    UI_Customer.SetBool("Customer2", true);
                    break;
                case 3:
                    UI_Customer.SetBool("Customer3", true);
                    break;
                case 4:
                    UI_Customer.SetBool("Customer4", true);
                    break;
                case 5:
                    UI_Customer.SetBool("Customer5", true);
                    break;
            }
        }

        //Customer's Speech
        foreach (GameObject gameObject in CustomerBubble)
        {
            // Every bubble is hidden, then only the current customer's bubble is shown again, on
            // each frame.
            gameObject.SetActive(false);
        }

        //To remove any indices error after cooking
        if (BCC.level <= BCC.maxLevel)
        {
            CustomerBubble[BCC.level - 1].SetActive(true);
        }        
    }
    //Loads the name of the new recipe onto the chef character (chef's speech bubble)
    private void LoadRecipe()
    {
        foreach (SpriteRenderer recipe in IngredientNeeded)
        {
            recipe.sprite = null;
        }

        foreach(Image recipe in UI_Food)
        {
            recipe.sprite = null;
        }

        //loop to indicate which item is needed for the next recipe
        for (int i = 0; i < BCC.Ing1_amt + BCC.Ing2_amt; i++)
        {
            // The first Ing1_amt slots take Ing1's sprite and the rest take Ing2's. For example,
            // Ing1_amt 3 and Ing2_amt 1 fill slots 0–2 with Ing1 and slot 3 with Ing2.
            if(i < BCC.Ing1_amt)
            {
                IngredientNeeded[i].sprite = BCC.Ing1_sprite;
                UI_Food[i].sprite = BCC.Ing1_sprite;
            }
            else
            {
                IngredientNeeded[i].sprite = BCC.Ing2_sprite;
                UI_Food[i].sprite = BCC.Ing2_sprite;
            }
        }
    }

    private void CheckIngredientHeld()
    {
        //Check for ingredient in player inventory every frame
        foreach (SpriteRenderer ingredient in IngredientFeedback)
        {
            // All ticks are cleared and every UI feedback image is disabled, then rebuilt from the
            // current inventory, so items no longer held lose their ticks at once.
            ingredient.sprite = null;
        }

        foreach (Image ingredient in UI_Feedback)
        {
            ingredient.sprite = null;

            if (ingredient.sprite == null)
            {
                ingredient.enabled = false;
            }
            else
            {
                ingredient.enabled = true;
            }
        }

        // Each held unit ticks the first slot that needs that ingredient, matched by sprite name,
        // and has no tick yet. For example, two needed rice and three held rice tick both rice
        // slots, and the third unit finds no slot. Every IngredientNeeded slot must have a sprite
        // here.
        for (int h = 0; h < inv.chickenHeld; h++)
        {
            for (int j = 0; j < IngredientNeeded.Length; j++)
            {
                if (IngredientNeeded[j].sprite.name.Equals("China Chicken Drop") && IngredientFeedback[j].sprite == null)
                {
                    UI_Feedback[j].sprite = Tick;
                    IngredientFeedback[j].sprite = Tick;
                    break;
                }
            }
        }

        for (int h = 0; h < inv.noodlesHeld; h++)
        {
            for (int j = 0; j < IngredientNeeded.Length; j++)
            {
                // Equals is case-sensitive, so this name and the one in the pork loop count as
                // different.
                if (IngredientNeeded[j].sprite.name.Equals("Drop_6") && IngredientFeedback[j].sprite == null)
                {
                    UI_Feedback[j].sprite = Tick;
                    IngredientFeedback[j].sprite = Tick;
                    break;
                }
            }
        }

        for (int h = 0; h < inv.riceHeld; h++)
        {
            for (int j = 0; j < IngredientNeeded.Length; j++)
            {
                if (IngredientNeeded[j].sprite.name.Equals("Rice Drop") && IngredientFeedback[j].sprite == null)
                {
                    UI_Feedback[j].sprite = Tick;
                    IngredientFeedback[j].sprite = Tick;
                    break;
                }
            }
        }

        for (int h = 0; h < inv.porkHeld; h++)
        {
            for (int j = 0; j < IngredientNeeded.Length; j++)
            {
                if (IngredientNeeded[j].sprite.name.Equals("drop_6") && IngredientFeedback[j].sprite == null)
                {
                    UI_Feedback[j].sprite = Tick;
                    IngredientFeedback[j].sprite = Tick;
                    break;
                }
            }
        }

        // Only slots that received a tick are shown on the progress UI; SubmitIngredient checks
        // this enabled state.
        foreach (Image ingredient in UI_Feedback)
        {
            if (ingredient.sprite == null)
            {
                ingredient.enabled = false;
            }

            else
            {
                ingredient.enabled = true;
            }
        }
    }

    //Activate when contact has been made
    public void SubmitIngredient()
    {
        // Recounted from zero on each touch, so touching the box again does not double count. A
        // slot's bubbles are hidden when it is ticked, and the hidden speech bubbles are then
        // counted. For example, three ticked slots give 3, and a fourth tick makes
        // BaseCampController start cooking.
        IngredientSubmitted = 0;
        for (int i = 0; i < IngredientNeeded.Length; i++)
        {
            UI_Bubble[i].SetActive(true);
            SpeechBubble[i].SetActive(true);
            if (UI_Feedback[i].enabled && IngredientFeedback[i].sprite != null)
            {
                UI_Bubble[i].SetActive(false);
                SpeechBubble[i].SetActive(false);
            }
        }

        foreach (GameObject gameObject in SpeechBubble)
        {
            if (!gameObject.activeSelf)
            {
                IngredientSubmitted += 1;
            }
        }
    }

    public void ResetObjects()
    {
        // Brings back every bubble and stops the prop animations after a dish or a failure; Props
        // needs at least three entries.
        foreach (GameObject gameObject in UI_Bubble)
        {
            gameObject.SetActive(true);
        }

        foreach (GameObject gameObject in SpeechBubble)
        {
            gameObject.SetActive(true);
        }

        foreach (Animator anim in Props)
        {
            anim.SetBool("IsTouching", false);
        }
        Props[0].SetBool("InUse", false);
        Props[1].SetBool("InUse", false);
        Props[2].SetBool("InUse", false);
    }

    public void TimerPaused()
    {
        // While the countdown is paused, for example during instructions or cooking, the customer
        // speech bubbles stay hidden.
        if (timer.timePaused)
        {
            foreach (GameObject gameObject in CustomerBubble)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void toggleAnger()
    {
        // An anger value of N turns on icon N-1 in both the scene and the UI. Earlier icons stay
        // on because nothing here turns them off, and a value of 0 changes nothing.
        switch (BCC.anger)
        {
            case 1:
                Anger[0].SetActive(true);
                UI_Anger[0].SetActive(true);
                break;

            case 2:
                Anger[1].SetActive(true);
                UI_Anger[1].SetActive(true);
                break;

            case 3:
                Anger[2].SetActive(true);
                UI_Anger[2].SetActive(true);
                break;
        }
    }
}

/*
 * Counts the ingredients collected of each kind, reading the kind from a collider's tag. Each
 * count is capped by the matching needed count on a RecipeController. Reset zeroes all four
 * counts.
 */
using UnityEngine;

[CreateAssetMenu]
public class Inventory : ScriptableObject
{
    [Header("Ingredients Held")]

    public int riceHeld;
    public int noodlesHeld;

    public int chickenHeld;
    public int porkHeld;

    public RecipeController rc;

    private void Awake()
    { 
        // If no controller is assigned, it falls back to the first RecipeController that
        // FindObjectOfType returns.
        if (rc == null) // didnt assign script
        {
            rc = FindObjectOfType<RecipeController>();
        }
    }

    /// <summary>
    /// An item is counted and destroyed only while its count is below the need. For example, with
    /// chickenNeeded 2 and 2 held, the item stays in the scene. Unknown tags do nothing.
    /// </summary>
    public void IncreaseIngredient(Collider2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case "ChinaChickenIngredient":

                if (chickenHeld < rc.chickenNeeded)
                {
                    chickenHeld++;
                    Destroy(collision.gameObject);  // destroy game object
                }

                break;
            case "ChinaPigIngredient":

                if (porkHeld < rc.porkNeeded)
                {
                    porkHeld++;
                    Destroy(collision.gameObject);
                }
                break;
            case "ChinaNoodleIngredient":

                if (noodlesHeld < rc.noodlesNeeded)
                {
                    noodlesHeld++;
                    Destroy(collision.gameObject);
                }

                break;
            case "ChinaRiceIngredient":

                if (riceHeld < rc.riceNeeded)
                {
                    riceHeld++;
                    Destroy(collision.gameObject);
                }

                break;
        }
    }

    /// <summary>
    /// The counts live on the asset rather than on a scene object, so a fresh run needs this call.
    /// </summary>
    public void Reset()
    {
        riceHeld = 0;
        noodlesHeld = 0;
        chickenHeld = 0;
        porkHeld = 0;
    }

}

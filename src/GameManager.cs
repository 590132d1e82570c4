using UnityEngine;

/// <summary>
/// Persistent manager that keeps the region, recipe and score between scenes.
/// </summary>
public class GameManager : MonoBehaviour {
    public string region;
    public RecipeController rc;
    public Inventory inv;


    //number of dishes served
    public int MaxScoring;

    //amount of dishes currently served 
    public int CurrentScore;

    //points added for each ingredient given
    public int currPoints;

    static GameManager instance;
    //if victory for a level is true
    public bool BossServed;

    //if any plates were served
    public static bool Served;

    //awake is used over start to ensure stability, in case game object is destroyed across the scene
    void Awake()
    {
        //if the game manager has already loaded and this is a new instance, destroy the current game object it the script is attached to
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        //unleashed - will carry the transition to the next added scene
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start () {
        rc.RegionSet();
        rc.RecipeSelection();
	}
	
	// Update is called once per frame
	void Update () {
		// BossServed stays true once set. If MaxScoring is 0, it is set on the very first frame.
		if(CurrentScore == MaxScoring)
        {
            BossServed = true;
        }	
	}

    //adds one to the amount of dishes served
    public void AddScore()
    {
        CurrentScore++;
    }

    public void AddPoints(int _add)
    {
        currPoints += _add;
    }
}

/*
 * Moves the player to a point offset above EndGoal when X is pressed inside this trigger. Enter
 * and exit events for a Player-tagged collider set the flag that Update checks, and Invoke makes
 * the move after delaytime seconds.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    bool Activator;
    public GameObject Player;

    [Space(10)]
    public Transform EndGoal;

    public float Y_axis_adjustment;
    public float delaytime;

    private Vector3 adjustementEnd;

    // Start is called before the first frame update
    void Start()
    {
        Activator = false;

        // The destination is worked out once here, so moving EndGoal afterwards changes nothing.
        adjustementEnd = EndGoal.position;
        adjustementEnd.y = adjustementEnd.y + Y_axis_adjustment;
    }

    // Update is called once per frame
    void Update()
    {
        if(Activator)
        {
            if (Input.GetKeyDown(KeyCode.X))
            {
                Invoke("Movement", delaytime);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        
        if(c.tag.Equals("Player")) { Activator = true; }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        
        if (c.tag.Equals("Player")) { Activator = false; }
    }

    void Movement()
    {
        Player.transform.position = adjustementEnd;
    }
}

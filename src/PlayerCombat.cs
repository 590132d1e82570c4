/*
 * PlayerAttack is serialized data for one move: its name, clip, input button, damage and the names
 * of the moves that may follow it. PlayerCombat keeps availableAttacks, seeded from initialAttack.
 * When the button of an available attack is pressed, it plays that attack's clip, sets
 * coolDownTime to the clip length, drops the previous attack's links and adds this attack's links.
 * When the cooldown goes negative, the list returns to the initial set. Fire2 separately throws a
 * chopstick prefab beside the player.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerAttack
{
    public string attackName;
    public AnimationClip animation;
    public string input;
    public int damage = 1;
    public List<string> links;
}

public class PlayerCombat : MonoBehaviour
{
    public List<PlayerAttack> attacksList;
    public List<string> initialAttack;
    private List<string> availableAttacks;
    private PlayerAttack previousAttack;
    private Animator anim;

    [Space(10)]
    public AudioLibrary lib;


    public GameObject chopstick;
    PlayerBehaviour pb;

    private float timer;
    /// <summary>
    /// Attacks need a cooldown below 0.35, so starting at 0.5 delays the first attack by about 0.15
    /// s after Start.
    /// </summary>
    float coolDownTime = 0.5f;
    float csOffset = 1f;

    // Start is called before the first frame update
    void Start()
    {
        ResetAttacks();
        anim = GetComponent<Animator>();
        previousAttack = null;
        pb = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();

        lib = FindObjectOfType<AudioLibrary>().GetComponent<AudioLibrary>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerBehaviour.playerMovement)
        {           
            ThrowChopsticks();
            PlayerAttackCombo();
        }
    }

    void ResetAttacks()
    {
        // A copy, so that adding and removing combo links never changes initialAttack.
        availableAttacks = new List<string>(initialAttack.ToArray());
    }
    void PlayerAttackCombo()
    {

        foreach (string attackName in availableAttacks)
        {

            PlayerAttack le_attack = ChooseCombatAttack(attackName);

            // Requires a pressed button, no sitting or hovering, an unpaused timeScale of 1, and a
            // remaining cooldown under 0.35 s.
            if (le_attack != null && Input.GetButtonDown(le_attack.input) && !anim.GetBool("playerSit") && !pb.playerHover && Time.timeScale == 1 && coolDownTime < 0.35f)
            {

                if (le_attack.attackName == "Punch2")
                {
                    lib.GetAudio(lib.PlayerAudio, "Attack2", this.gameObject.transform);
                }
                else if (le_attack.attackName == "Punch3")
                {
                    lib.GetAudio(lib.PlayerAudio, "Attack3", this.gameObject.transform);
                }
                else
                {
                    lib.GetAudio(lib.PlayerAudio, "Attack1", this.gameObject.transform);
                }

                anim.Play(le_attack.animation.name);
                // The next link is accepted once the remaining time falls below 0.35. For a 0.6 s
                // clip that is 0.25 s after the press, until the cooldown drops below zero and the
                // combo resets.
                coolDownTime = le_attack.animation.length;

                //Reset and remove any invalid attacks
                if (previousAttack != null)
                {
                    // Removes the previous attack's links, the alternatives not taken, before this
                    // attack's own links are added.
                    foreach (string attackLinkName in previousAttack.links)
                    {
                        availableAttacks.Remove(attackLinkName);
                    }
                }

                if (availableAttacks != null) //If any attack left
                {
                    availableAttacks.AddRange(le_attack.links);
                    availableAttacks.Remove(attackName);
                    previousAttack = le_attack;
                }
                else //combo Fini!
                {
                    ResetAttacks();
                }
                // Needed because availableAttacks was just modified, and continuing the foreach
                // over it would throw InvalidOperationException.
                break;
            }
        }
        anim.SetFloat("coolDownTime", coolDownTime);

        // Once negative, ResetAttacks runs every frame until the next attack sets a new cooldown.
        if (coolDownTime >= 0)
        {
            coolDownTime -= Time.deltaTime;
        }
        else if (coolDownTime < 0)
        {
            ResetAttacks();
        }
    }

    /// <summary>
    /// Linear search by name in which the first match wins. It returns null for an unknown name,
    /// and the caller skips that entry.
    /// </summary>
    PlayerAttack ChooseCombatAttack(string attackName)
    {

        foreach (PlayerAttack attk in attacksList)
        {
            if (attk.attackName == attackName)
            {
                return attk;
            }
        }
        return null;
    }

    void ThrowChopsticks()
    {
        //Instantiate the chopsticks onto the world
        //AxisRaw is for a button and normal Axis is for a slider, remember this
        if (Input.GetAxisRaw("Fire2") > 0 && GameObject.FindGameObjectWithTag("SwingingChopsticks") == null && pb.playerHover!=true)
        {

            lib.GetAudio(lib.PlayerAudio, "Attack", this.gameObject.transform);
            anim.Play("Player_Throwing");

            if (pb.facingLeft)
            {
                //Instantiate the chopstickPrefab
                Instantiate(chopstick, transform.position + new Vector3(csOffset * -1f, -0.8f, 0), Quaternion.identity);
            }
            else if (!pb.facingLeft)
            {
                Instantiate(chopstick, transform.position + new Vector3(csOffset, -0.8f, 0), Quaternion.identity);
            }

            anim.SetBool("playerThrow", false);
        }
    }


}

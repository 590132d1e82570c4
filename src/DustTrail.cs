using UnityEngine;

/// <summary>
/// Switches dust emission on and off with the player's grounded state. The particle object is
/// switched on only after a warm-up count of ten frames.
/// </summary>
public class DustTrail : MonoBehaviour
{
    public GameObject PS;
    ParticleSystem sys;
    int forceOverride;
    // Start is called before the first frame update
    void Start()
    {
        sys = PS.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        var main = sys.emission;

        //Hack Fix for Particle effects trails emitting too much when start
        if (forceOverride != 10)
        {
            forceOverride += 1;
        }
        else if (forceOverride == 10 && gameObject.GetComponent<PlayerBehaviour>().onGround == true)
        {
            PS.SetActive(true);
        }

        if (gameObject.GetComponent<PlayerBehaviour>().onGround == false)
        {
            main.enabled = false;
        }
        else
        {
            main.enabled = true;
        }
    }
}

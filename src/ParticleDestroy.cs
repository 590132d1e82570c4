using UnityEngine;

public class ParticleDestroy : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Destroys its own object once the particle system has no live particles left.
        if (gameObject.GetComponent<ParticleSystem>().IsAlive() == false)
        {
            Destroy(gameObject);
        }
    }
}

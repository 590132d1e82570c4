/*
 * Moves the camera toward the player each frame with SmoothDamp. While the player is on ground the
 * target is clamped to the box between minPos and maxPos. In the air it follows the player freely.
 * After moving, it adds a random offset while the shake timer set by ShakeCamera is still running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class CameraBehaviour : MonoBehaviour
{
    Transform player;
    public Transform minPos, maxPos;

    Vector3 camPos;
    float targetY;

    float shakeAmount, shakeTime;
    /// <summary>
    /// The velocity is stored here because SmoothDamp reads and writes it by ref; a new zero
    /// velocity each frame would restart the damping.
    /// </summary>
    private float veloX, veloY;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerBehaviour>().GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        var velo = new Vector3(veloX, veloY, 0);
        Vector3 CurrPos = new Vector3(player.position.x, transform.position.y, transform.position.z);
       
        if (PlayerBehaviour.pb.onGround)
        {
            CurrPos.y = player.position.y;
        }
        //Player Movement Corresponding with Camera
        if (player.GetComponent<PlayerBehaviour>().onGround == true)
        {
            CurrPos.x = Mathf.Clamp(CurrPos.x, minPos.position.x, maxPos.position.x);
            CurrPos.y = Mathf.Clamp(CurrPos.y, minPos.position.y, maxPos.position.y);
        }
        else
        {
            // While airborne the target is the player's exact position, with no clamping.
            CurrPos = new Vector3(player.position.x, player.position.y, transform.position.z);
        }

        // The shake offset is added after this step, so the next frame damps from the shaken
        // position.
        transform.position = Vector3.SmoothDamp(transform.position, CurrPos, ref velo, 0.1f);
        veloX = velo.x;
        veloY = velo.y;
        CameraShaking();
    }

    //Camera Shaking if Attacking Pigs
    void CameraShaking()
    {
        if (shakeTime > 0)
        {
            // insideUnitCircle gives a 2D point, so z stays 0 and the offset is at most
            // shakeAmount in x and y.
            Vector3 shake = Random.insideUnitCircle * shakeAmount;
            transform.position += shake;
            shakeTime -= Time.deltaTime;
        }
    }
    //Summon Camera Shaking
    public void ShakeCamera(float shakeAmt, float shakeDur)
    {
        shakeTime = shakeDur;
        shakeAmount = shakeAmt;
    }
}

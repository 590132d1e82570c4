/*
 * Fades a canvas group to black once the Player-tagged collider enters this trigger, then loads
 * the scene named LevelChoice. When FirstBootChecker.FirstBoot is false, Start loads that scene at
 * once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadetoBlack : MonoBehaviour
{
    public CanvasGroup FadeToBlack;
    public string LevelChoice;
    bool changeScene;
    // Start is called before the first frame update
    void Start()
    {
        changeScene = false;
        if (FirstBootChecker.FirstBoot == false)
        {
            //skip cutscene
            SceneManager.LoadScene(LevelChoice);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (changeScene == true)
        {
            // Alpha rises by 0.01 each frame, so the fade lasts about 100 frames and depends on
            // frame rate rather than time.
            FadeToBlack.alpha += 0.01f;
            if(FadeToBlack.alpha >= 1)
            {
                SceneManager.LoadScene(LevelChoice);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag.Equals("Player"))
        {
            changeScene = true;
        }
    }
}

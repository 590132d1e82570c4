using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the sprites in sceneList in order and loads sceneToLoad at the end or on any key.
/// </summary>
public class CutsceneManager : MonoBehaviour
{

    // waiting time between cutscenes
    public float waitTime = 0f;

    // exit cutscene from this scene
    public string sceneToLoad;

    // index of current cutscene scene
    public int currScene = 0;

    public int AnimationSpeed;

    public List<Sprite> sceneList = new List<Sprite>();

    // for sprite switching
    SpriteRenderer sr;
    int timer = 0;

    void Start()
    {
        // The coroutine starts before the reset below. It waits waitTime before touching
        // currScene, so the reset still comes first.
        sr = GetComponent<SpriteRenderer>();
        // start cutscene progress
        StartCoroutine(PlayCutscene(waitTime));

        // reset
        currScene = 0;
        timer = 0;
    }

    void Update()
    {
        // The frame-counted PlayAnimation runs only when FirstBoot is false. PlayCutscene runs in
        // both cases and also advances currScene.
        if (FirstBootChecker.FirstBoot)
        {
            if (Input.anyKeyDown)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
        }


        if (FirstBootChecker.FirstBoot == false)
        {
            // count the time
            timer++;

            PlayAnimation();

            // exit cutscene
            if (Input.anyKeyDown)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
        }
        
    }

    /// <summary>
    /// Counts Update calls, not seconds: AnimationSpeed 60 means one image per 60 frames. The timer
    /// starts at 1 after incrementing, so a value of 0 or less never matches.
    /// </summary>
    void PlayAnimation()
    {
        // if timer runs to the designated amount of time, then play logic
        if (timer == AnimationSpeed)
        {
            // reset timer
            timer = 0;

            // iterate current scene
            currScene += 1;

            // if reached the end, then exit cutscene
            if (currScene >= sceneList.Count)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
            // play next scene, through sprites
            else
            {
                sr.sprite = sceneList[currScene];
            }


        }
    }

    /// <summary>
    /// Index 0 isn't assigned here. The first swap shows index 1 after one wait.
    /// </summary>
    IEnumerator PlayCutscene(float time)
    {

        while (currScene < sceneList.Count)
        {
            yield return new WaitForSeconds(time);

            // increase scene
            currScene += 1;
            // From the ninth image on, each wait is 0.5 s shorter. For example, a waitTime of 3 s
            // becomes 2.5 s.
            if(currScene == 9)
            {
                time -= 0.5f;
            }

            // if reached the end, then exit cutscene
            if (currScene >= sceneList.Count)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
            // play next scene, through sprites
            else
            {
                sr.sprite = sceneList[currScene];
            }
        }

    }

}

/*
 * Shows a splash sequence and then loads sceneName. ShowLogo fades in the first logo for waitTime
 * seconds, then the team logo for another waitTime. It then sets showingTeamLogo so the loop's
 * second pass fades in the controller image, waits two seconds and loads the scene. With the 3
 * passed from Start, that takes about eight seconds. From the moment the team logo appears,
 * pressing Jump loads the scene at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LogoBehaviour : MonoBehaviour
{
    public Image mireRelLogo;
    public Image teamLogo;
    public Image controller;

    private bool canSkip;

    public string sceneName;

    public bool showingTeamLogo;
    private bool allLogoShown;
    
    private void Start()
    {
        StartCoroutine(ShowLogo(3));
    }

    private void Update()
    {
        if (canSkip && Input.GetAxisRaw("Jump") > 0)
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    IEnumerator ShowLogo(float waitTime)
    {
        while (!allLogoShown)
        {
            mireRelLogo.canvasRenderer.SetAlpha(0.0f);
            teamLogo.canvasRenderer.SetAlpha(0.0f);
            controller.canvasRenderer.SetAlpha(0.0f);

            // Setting showingTeamLogo true in the Inspector skips both logos and goes straight to
            // the controller image.
            if (showingTeamLogo == false)
            {
                mireRelLogo.CrossFadeAlpha(1.0f, 1.0f, false);
                yield return new WaitForSeconds(waitTime);

                mireRelLogo.canvasRenderer.SetAlpha(0.0f);
                teamLogo.CrossFadeAlpha(1.0f, 1.0f, false);
                canSkip = true;
                yield return new WaitForSeconds(waitTime);

                teamLogo.canvasRenderer.SetAlpha(0.0f);
                showingTeamLogo = true;
            }
            else
            {
                controller.CrossFadeAlpha(1.0f, 1.0f, false);
                allLogoShown = true;
                yield return new WaitForSeconds(2);
                SceneManager.LoadScene(sceneName);
            }

            yield return new WaitForSeconds(0.0f);
        }
    }
}

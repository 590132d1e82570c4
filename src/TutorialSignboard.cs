/*
 * Fades a signboard sprite and one child sprite in while a Player-tagged collider is inside the
 * trigger, and out when it leaves. Start makes both fully transparent. Each trigger event stops
 * any running fade and starts the other one. A fade is a coroutine that steps both alphas by 0.1
 * every 0.01 seconds, clamped to 0 to 1. The cached colours tmp and childSR carry the current
 * alpha from one fade to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSignboard : MonoBehaviour
{
    float maxAlpha = 1f;
    float minAlpha = 0f;

    float transitionAmount = 0.1f;
    float transitionDuration = 0.01f;
    
    Color tmp;
    Color childSR;

    public GameObject childobjectRenderer;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Player"))
        {
            // Stopping first keeps a fade-in and a fade-out from changing alpha at the same time.
            StopAllCoroutines();
            StartCoroutine(TransitUP(transitionDuration));
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag.Equals("Player"))
        {
            StopAllCoroutines();
            StartCoroutine(TransitDOWN(transitionDuration));
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The colour is cached in tmp, and the fades change and write back this copy rather than
        // rereading the renderer.
        tmp = GetComponent<SpriteRenderer>().color;
        tmp.a = minAlpha;
        GetComponent<SpriteRenderer>().color = tmp;

        childSR = childobjectRenderer.GetComponent<SpriteRenderer>().color;
        childSR.a = minAlpha;
        childobjectRenderer.GetComponent<SpriteRenderer>().color = childSR;
    }

    IEnumerator TransitUP(float waitTime)
    {
        // Only the signboard's alpha decides whether the fade is skipped as already complete.
        if (tmp.a != maxAlpha)
        {
            // The step count is transitionAmount * 100, about ten steps of 0.1, enough to cover 0
            // to 1. If a fade starts part-way, the clamp holds alpha at the limit for the
            // remaining steps.
            for (int i = 0; i < transitionAmount * 100; i++)
            {
                yield return new WaitForSeconds(waitTime);

                tmp.a = Mathf.Clamp(tmp.a + transitionAmount, minAlpha, maxAlpha);
                gameObject.GetComponent<SpriteRenderer>().color = tmp;

                childSR.a = Mathf.Clamp(childSR.a + transitionAmount, minAlpha, maxAlpha);
                childobjectRenderer.GetComponent<SpriteRenderer>().color = childSR;
            }
        }
    }

    IEnumerator TransitDOWN(float waitTime)
    {
        // Skips the fade-out when the signboard is already fully transparent.
        if (tmp.a != minAlpha)
        {
            for (int i = 0; i < transitionAmount * 100; i++)
            {
                yield return new WaitForSeconds(waitTime);

                tmp.a = Mathf.Clamp(tmp.a - transitionAmount, minAlpha, maxAlpha);
                gameObject.GetComponent<SpriteRenderer>().color = tmp;

                childSR.a = Mathf.Clamp(childSR.a - transitionAmount, minAlpha, maxAlpha);
                childobjectRenderer.GetComponent<SpriteRenderer>().color = childSR;
            }
        }
    }
}

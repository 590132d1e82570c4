/*
 * While the player is inside this trigger, clears BaseCampController.UI_Visible to hide the
 * progress UI. It also changes the ExternalOverlay canvas group's alpha by FadeAmount each frame,
 * down while inside and back up after leaving.
 */
using System;
using UnityEngine;


public class UI_Boundary : MonoBehaviour
{
    private BaseCampController BCC;
    public Canvas ExternalOverlay;
    public float FadeAmount;

    bool IsInside = false;

    private void Awake()
    {
        BCC = FindObjectOfType<BaseCampController>();
    }

    private void Update()
    {
        if (IsInside == true)
        {
            // The step is applied per frame, so the fade speed depends on the frame rate.
            ExternalOverlay.GetComponent<CanvasGroup>().alpha -= FadeAmount;
        }
        else
        {
            ExternalOverlay.GetComponent<CanvasGroup>().alpha += FadeAmount;
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag.Equals("Player"))
        {
            BCC.UI_Visible = false;
            IsInside = true;
        }
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if (c.tag.Equals("Player"))
        {
            BCC.UI_Visible = true;
            IsInside = false;
        }
    }
}

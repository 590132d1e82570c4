/*
 * When the player enters this trigger, Tasklist recounts which recipe slots the held ingredients
 * satisfy, and a bell sound plays at the box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IngredientBox : MonoBehaviour
{
    private Tasklist TL;
    private BaseCampController BCC;

    private void Start()
    {
        TL = FindObjectOfType<Tasklist>();
        BCC = FindObjectOfType<BaseCampController>();
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag.Equals("Player"))
        {
            TL.SubmitIngredient();
            //Play bell
            BCC.Lib.GetAudio(BCC.Lib.NPCAudio, "Bell", gameObject.transform);
        }
    }
}

/*
 * Makes a platform that breaks after the player stands on it, then reappears. While the player
 * touches it, OnCollisionStay2D counts timer down. At zero, Shake spawns a hidden, non-solid copy
 * in the same spot, jitters this object and schedules its destruction. The copy's Start sees
 * visible false and runs MakeVisible, which restores it after waitTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakingBehaviour : MonoBehaviour {

    public float timer;
    public float shakeSpeed;
    public float shakeAmount;
    public float destroyTime;
    public float waitTime;

    /// <summary>
    /// Starting timer value, restored on exit and given to the respawned copy.
    /// </summary>
    private float oriTime;
    private bool shook;
    private bool cloneSpawned;
    private GameObject toDestroy;
    private Vector3 restPosition;
    private SpriteRenderer sr;
    private BoxCollider2D coll;
    [HideInInspector] public bool visible = true;

    // Use this for initialization
    void Start () {
        oriTime = timer;
        sr = GetComponent<SpriteRenderer>();
        coll = GetComponent<BoxCollider2D>();
        if (!visible)
        {
            StartCoroutine(MakeVisible());
        }
	}

    private void Shake()
    {
        if (!shook)
        {
            shook = true;
        }
        if (!cloneSpawned)
        {
            toDestroy = this.gameObject;
            Spawn();
            cloneSpawned = true;
            // Captured once so every shake is offset from the same point instead of drifting.
            restPosition = transform.position;
        }
        if (shook)
        {
            Vector3 shake = Random.insideUnitCircle * shakeAmount;
            this.transform.position = restPosition + shake;
        }
        // Reached on every contact frame after the countdown, each time requesting removal
        // destroyTime seconds later.
        Destroy(toDestroy, destroyTime);
    }

    private void Spawn()
    {
        GameObject clone = Instantiate(this.gameObject);
        clone.transform.position = toDestroy.transform.position;
        clone.GetComponent<SpriteRenderer>().enabled = false;
        clone.GetComponent<BoxCollider2D>().enabled = false;
        clone.GetComponent<BreakingBehaviour>().visible = false;
        // The copy inherits this object's expired timer, so it is reset here; otherwise it would
        // shake as soon as it was touched.
        clone.GetComponent<BreakingBehaviour>().timer = oriTime;
    }

    IEnumerator MakeVisible()
    {
        yield return new WaitForSeconds(waitTime);
        sr.enabled = true;
        coll.enabled = true;
        visible = true;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" && visible)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else if (timer <= 0)
            {
                Shake();
            }
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        // Once shaking has begun the countdown is kept, and the already scheduled destruction
        // still happens after the player leaves.
        if (collision.gameObject.tag == "Player" && shook == false)
        {
            timer = oriTime;
        }
    }
}

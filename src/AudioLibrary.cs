/*
 * Keeps named clip lists for player, enemy, NPC and background sounds, and plays a clip at a
 * transform's position by looking up its name. A frame counter, advanced in Update, lets a caller
 * that asks for the same sound every frame hear it only on some frames.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Sounds
{
    public string name;
    public AudioClip sound;
    [Tooltip("Volume range from (0,1) float")]
    public float volume = 0.1f;
}

public class AudioLibrary : MonoBehaviour
{
    public List<Sounds> PlayerAudio;
    public List<Sounds> EnemyAudio;
    public List<Sounds> NPCAudio;
    public List<Sounds> BgAudio;

    int loopclip;
    /// <summary>
    /// The counter runs 0, 1, …, 10 and then back to 0, so it is zero on one frame in every 11.
    /// </summary>
    private void Update()
    {
        if (loopclip != 10)
        {
            loopclip++;
        }
        else
        {
            loopclip = 0;
        }
    }

    private void PlayAudio(AudioClip thisClip, Vector3 CurrPos, float volume)
    {
        AudioSource.PlayClipAtPoint(thisClip, CurrPos, volume);
    }

    /// <summary>
    /// Plays every entry whose name equals action, so duplicate names sound together; a name with
    /// no match plays nothing.
    /// </summary>
    public void GetAudio(List<Sounds> thisList, string action, Transform CurrPos)
    {
        foreach (Sounds sound in thisList)
        {
            if (sound.name == action)
            {
                AudioSource.PlayClipAtPoint(sound.sound, CurrPos.transform.position, sound.volume);
            }

        }
    }

    /// <summary>
    /// Uses the same name lookup but only on frames where the counter is 0; if called each frame,
    /// the clip starts about every 11th frame.
    /// </summary>
    public void GetLoopedAudio(List<Sounds> thisList, string action, Transform CurrPos)
    {
        foreach (Sounds sound in thisList)
        {
            if (sound.name == action && loopclip == 0)
            {
                AudioSource.PlayClipAtPoint(sound.sound, CurrPos.transform.position, sound.volume);
            }
        }
    }
}

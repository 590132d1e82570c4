/*
 * Plays the Hovering clip at the main camera's position, at the set volume, whenever this UI
 * element becomes selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class OnSelectButton : MonoBehaviour, ISelectHandler
{
    public AudioClip Hovering;
    public float volume = 0.05f;

    public void OnSelect(BaseEventData eventData)
    {
        AudioSource.PlayClipAtPoint(Hovering, Camera.main.transform.position, volume);
    }
}

/*
 * Drives the main menu panels for keyboard or gamepad use, with the cursor hidden. Each panel
 * method swaps which panel is active and records the button that should hold focus in
 * lastSelected. Whenever the EventSystem's selection becomes null, for example after a mouse click
 * on empty space, Update restores focus to that button. The Button coroutine performs the actual
 * selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MainMenuBehaviour : MonoBehaviour
{
    public string TutorialLevel;
    public GameObject mainMenuPanel;
    public GameObject confirmQuitPanel;
    public GameObject howToPlayPanel;
    public GameObject creditsPanel;
    private EventSystem es;
    public GameObject htpBackButton;
    public GameObject creditsBackButton;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject lastSelected;

    private void Start()
    {
        Cursor.visible = false;
        es = EventSystem.current;
        lastSelected = es.firstSelectedGameObject;
    }

    void Update()
    {
        if(EventSystem.current.currentSelectedGameObject == null)
        {
            StartCoroutine(Button(lastSelected));
        }
    }

    IEnumerator Button(GameObject toSet)
    {
        // Clearing the selection and waiting one frame before selecting toSet means the target is
        // newly selected. Its select handlers, such as OnSelectButton's sound, therefore run even
        // if it was selected before.
        es.SetSelectedGameObject(null);

        yield return null;

        es.SetSelectedGameObject(toSet);
    }

    public void LoadSceneLevel()
    {
        SceneManager.LoadScene(TutorialLevel);
    }

    public void QuitGame()
    {
        mainMenuPanel.SetActive(false);
        confirmQuitPanel.SetActive(true);


        lastSelected = yesButton;
        StartCoroutine(Button(yesButton));
    }

    public void ConfirmQuitGame()
    {
        Application.Quit();
    }

    public void CancelQuit()
    {
        confirmQuitPanel.SetActive(false);
        mainMenuPanel.SetActive(true);

        // Going back to the main panel returns focus to the EventSystem's first selected object,
        // the same one Start recorded.
        lastSelected = es.firstSelectedGameObject;
        StartCoroutine(Button(es.firstSelectedGameObject));
    }

    public void HowToPlay()
    {
        mainMenuPanel.SetActive(false);
        howToPlayPanel.SetActive(true);

        lastSelected = htpBackButton;
        StartCoroutine(Button(htpBackButton));
    }

    public void ShowCredits()
    {
        mainMenuPanel.SetActive(false);
        creditsPanel.SetActive(true);

        lastSelected = creditsBackButton;
        StartCoroutine(Button(creditsBackButton));
    }

    public void BackButton()
    {
        howToPlayPanel.SetActive(false);
        creditsPanel.SetActive(false);
        mainMenuPanel.SetActive(true);

        lastSelected = es.firstSelectedGameObject;
        StartCoroutine(Button(es.firstSelectedGameObject));
    }

}

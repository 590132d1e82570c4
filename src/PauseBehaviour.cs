using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives pause, quit confirmation and game over from one Update loop, and keeps something selected
/// on the menus so keyboard and controller navigation always has a target.
/// </summary>
public class PauseBehaviour : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can raise game over without a reference; Update clears it again
    /// after one frame of handling.
    /// </summary>
    public static bool GameOver = false;
    public GameObject pausePanel;
    public GameObject confirmQuitPanel;
    public GameObject gameOverScreen;
    private bool gamePaused;

    EventSystem es;

    public GameObject yesButton;
    public GameObject tryAgainButton;
    PlayerBehaviour pb;
    public GameObject resumeButton;
    public GameObject lastSelected;

    public string TryAgainLevel;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        es = EventSystem.current;
        lastSelected = es.firstSelectedGameObject;
        if (lastSelected == null)
        {
            lastSelected = resumeButton;
        }
        pb = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
        GameOver = false;
    }

    /// <summary>
    /// Clearing the selection and waiting one frame before setting it makes the EventSystem treat
    /// the button as newly selected even if it was already the current selection.
    /// </summary>
    IEnumerator Button(GameObject toSet)
    {
        es.SetSelectedGameObject(null);
        yield return null;
        es.SetSelectedGameObject(toSet);
    }

    // Update is called once per frame
    void Update()
    {
		// Escape does nothing while the game-over screen is up, which keeps the game paused.
		if (Input.GetKeyDown("escape") && !gameOverScreen.activeInHierarchy)
        {
            //Toggle Game Pausing
            gamePaused = !gamePaused;

            //We turn on if the game is paused has been set to true. 
            pausePanel.SetActive(gamePaused);

            //Force select the button here
            StartCoroutine(Button(es.firstSelectedGameObject));

            //Prevention of user from seeing only pausePanel while trying to quit
            if (confirmQuitPanel.activeInHierarchy == true)
            {
                confirmQuitPanel.SetActive(false);
                lastSelected = es.firstSelectedGameObject;
            }
        }

        if (gamePaused)
        {
            // Time scale is rewritten every frame from gamePaused, so any other script that
            // changes Time.timeScale is overridden on the next Update.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        //if dead
        if (GameOver == true)
        {
            gameOverScreen.SetActive(true);
            //Force select the button here
            StartCoroutine(Button(tryAgainButton));
            lastSelected = tryAgainButton;
            gamePaused = true;
            GameOver = false;
        }

       
        // If a mouse click or a panel change drops the selection, it is restored to the last
        // remembered button.
        if(EventSystem.current.currentSelectedGameObject == null)
        {
            StartCoroutine(Button(lastSelected));
        }
    }

    public void ResumeGame()
    {
        gamePaused = false;
        pausePanel.SetActive(false);
    }

    public void QuitGame()
    {
        pausePanel.SetActive(false);
        confirmQuitPanel.SetActive(true);
        lastSelected = yesButton;
        StartCoroutine(Button(yesButton));

    }

    public void NoQuit()
    {
        confirmQuitPanel.SetActive(false);
        pausePanel.SetActive(true);
        lastSelected = es.firstSelectedGameObject;
        StartCoroutine(Button(es.firstSelectedGameObject));

    }

    public void YesQuit()
    {
        ResumeGame();
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    public void TryAgain()
    {
        SceneManager.LoadScene(TryAgainLevel);
    }
}

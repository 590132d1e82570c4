/*
 * Counts the round's time down while unpaused, shows it as m:ss on every TimerText object, and
 * turns the text red under WarningTime. When the time falls below 1, it calls
 * BaseCampController.IncreaseAnger. ResetTimer sets a shorter time for each level and picks that
 * level's music.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{ 
    public bool timePaused;

    [HideInInspector]
    public float timer;
    BaseCampController BCC;
    AudioLibrary Lib;

    [Tooltip("Input value for Seconds should be 1 second more than the time you wanted")]
    public int TimeInSeconds;

    [Tooltip("Input time for color change to Red, Input exact value unlike TimeInSeconds")]
    public int WarningTime;

    [Tooltip("Input decrease of time given as the level progresses")]
    public int timeDecreaseOffLevel;

    [Tooltip("Attach the TextObject for the timer")]
    public GameObject[] TimerText;

    bool timeStarted = true;


    [Space(5f)]
    public AudioSource Timer_Tick;
    public AudioSource Bgm_audio;
    string levelaudio;

    private void Start()
    {
        BCC = this.gameObject.GetComponent<BaseCampController>();
        Lib = FindObjectOfType<AudioLibrary>();

        ResetTimer();
    }

    private void Update()
    {
        TimeEqualZero();

        // Counting stops once timer is under 1, which is why TimeInSeconds carries one extra
        // second; ResetTimer sets timeStarted again.
        if (timeStarted == true && timer >= 1f)
        {
            if (timePaused == false)
            {
                timer -= Time.deltaTime;
                Timer_Tick.enabled = true;
            }
            else
            {
                Timer_Tick.enabled = false;
            }
        }
        else
        {
            timeStarted = false;
        }

        UpdateText();
    }

    private void UpdateText()
    {
        // For example, 75.4 seconds gives 1 minute and 15 seconds, shown as 1:15.
        int minutes = Mathf.FloorToInt(timer / 60);
        int second = Mathf.FloorToInt(timer - minutes * 60);

        string text = string.Format("{0:0}:{1:00}", minutes, second);

        foreach(GameObject obj in TimerText)
        {
            obj.GetComponent<Text>().text = text;

            if (timer < WarningTime)
            {
                obj.GetComponent<Text>().color = Color.red;
            }
        }
    }

    //Resets time based on level progression
    // (1-1) * TimeDecrease in level 
    public void ResetTimer()
    {
        timePaused = false;

        foreach (GameObject obj in TimerText)
        {
            // For example, TimeInSeconds 61, timeDecreaseOffLevel 5 and level 3 give 51. All of
            // this runs inside the TimerText loop, so TimerText needs at least one entry. The
            // BgAudio entry named after the level, such as level3, is then played.
            float TimeReset = TimeInSeconds - ((BCC.level - 1) * timeDecreaseOffLevel);
            timer = TimeReset;
            obj.GetComponent<Text>().color = Color.black;
            timeStarted = true;

            levelaudio = "level" + BCC.level;
            foreach (Sounds s in Lib.BgAudio)
            {
                if (s.name == levelaudio)
                {
                  
                    Bgm_audio.clip = s.sound;
                    Bgm_audio.volume = s.volume;
                    Bgm_audio.Play();
                    
                }
            }
        }
    }

    private void TimeEqualZero()
    {
        // IncreaseAnger resets timer, so this fires once per expiry rather than on every frame.
        if (timer < 1f)
        {
            BCC.IncreaseAnger();
        }
    }


}

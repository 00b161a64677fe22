/*
 * Pausing saves the current timeScale, sets it to 0 and stops the rain sound. Unpausing restores
 * that saved timeScale and starts the rain again. On quit, the first request is cancelled, a
 * goodbye screen shows for timeOfByeScreen real seconds, and then the quit is sent again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pause key and the pause button toggle the same UI and timeScale pair; focus loss only pauses.
/// </summary>
public class PauseManager : MonoBehaviour
{
    public KeyCode pauseKey = KeyCode.Escape;
    public GameObject PauseUI;
    public GameObject bye;
    /// <summary>
    /// The saved timeScale is restored as it was. If the game is paused while time is already
    /// frozen, as in the LevelControler intro, time stays frozen after unpausing.
    /// </summary>
    private float beforeTimeScale;
    public float timeOfByeScreen = 1.5f;
    private bool shownQuittingScreen;
    public GameObject RainSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(pauseKey))
        {
            PauseUI.SetActive(!PauseUI.activeInHierarchy);
            if (PauseUI.activeInHierarchy)
            {
                beforeTimeScale = Time.timeScale;
                Time.timeScale = 0;
                RainSound.SetActive(false);
            }
            else
            {
                Time.timeScale = beforeTimeScale;
                RainSound.SetActive(true);
            }
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == false && !PauseUI.activeInHierarchy)
        {
            // Losing focus pauses the game; a game that is already paused stays paused.
            PauseUI.SetActive(!PauseUI.activeInHierarchy);
            if (PauseUI.activeInHierarchy)
            {
                beforeTimeScale = Time.timeScale;
                Time.timeScale = 0;
                RainSound.SetActive(false);
            }
            else
            {
                Time.timeScale = beforeTimeScale;
                RainSound.SetActive(true);
            }
        }
    }

    /// <summary>
    /// This toggles just like the pause key, so calling it while unpaused pauses the game.
    /// </summary>
    public void UnPause()
    {
        PauseUI.SetActive(!PauseUI.activeInHierarchy);
        if (PauseUI.activeInHierarchy)
        {
            beforeTimeScale = Time.timeScale;
            Time.timeScale = 0;
            RainSound.SetActive(false);
        }
        else
        {
            Time.timeScale = beforeTimeScale;
            RainSound.SetActive(true);
        }
    }

    /// <summary>
    /// The second Application.Quit call comes back here with shownQuittingScreen set, and that quit
    /// is allowed to go through.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (shownQuittingScreen)
        {
            Application.Quit();
            return;
        }
        RainSound.SetActive(false);
        // The first quit request is cancelled so the goodbye screen can be shown first.
        Application.CancelQuit();
        shownQuittingScreen = true;
        StartCoroutine(WaitASecondThenQuit());
    }

    IEnumerator WaitASecondThenQuit()
    {
        // Time is frozen here, so the delay uses a realtime wait.
        Time.timeScale = 0;
        bye.SetActive(true);
        yield return new WaitForSecondsRealtime(timeOfByeScreen);
        Application.Quit();
    }
}

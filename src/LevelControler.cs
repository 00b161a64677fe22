/*
 * Runs one level from start to finish. Start stops the sounds and waits three frames. It then sets
 * vSync and either plays the frozen-time intro (Spin) or calls StartGame at once. StartGame starts
 * Ending, which waits lengthOfPlay, plays the gate and tractor sequence and then runs End. End
 * sums potato health, animates the kg counter, shows the win or lose letter and updates the
 * running "Total" in PlayerPrefs. Update shows the days left and lets Enter press whichever Start,
 * Skip, Restart or Next button is active.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelControler : MonoBehaviour
{
    public TextMeshProUGUI Timer;
    public float lengthOfPlay;
    public GameObject WinUI;
    public TextMeshProUGUI WinResult;
    public TextMeshProUGUI WinInfo;
    public GameObject LooseUI;
    public TextMeshProUGUI LooseResult;
    public TextMeshProUGUI LooseInfo;
    public GameObject PlayUI;
    public float startTime;
    public float HealthToWin;
    public Transform Potatoes;
    public Transform Gate;
    public Transform Gate2;
    public Transform Tractor;
    public GameObject TractorSmoke;
    public Transform NewsPaper1;
    public Transform NewsPaper2;
    public TextMeshProUGUI PlayText;
    public string Instructions;
    public GameObject TypeSound;
    public float typeSpeed;
    public GameObject StartButton;
    public GameObject IntroBackground;
    public GameObject RainSounds;
    public GameObject Counter;
    public Transform Pivot;
    public GameObject LetterEnding;
    public Sprite Win;
    public Sprite Lose;
    public TextMeshProUGUI Kg;
    public GameObject SkipButton;
    public LookTowards CameraOrientation;
    public GameObject creakyGate;
    public GameObject UpSound;
    public GameObject lost;
    public GameObject tractorSound;
    public GameObject wooshSoundIn;
    public GameObject wooshSoundOut;
    public GameObject wonSound;
    public GameObject OutOfPowerUI;
    public GameObject LetterParent;
    public Power powerScript;
    public GameObject RestartButton;
    public GameObject NextLevelButton;
    public bool starting;
    public GameObject TotalCounter;
    public TextMeshProUGUI TotalKg;
    public Transform TotalPivot;
    /// <summary>
    /// Both fields are set only when a level is won, so Retry can take that level's amount back out
    /// of the running total.
    /// </summary>
    bool hasFinished;
    int takeAway;
    Resolution res;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        RainSounds.SetActive(false);
        TypeSound.SetActive(false);
        TractorSmoke.SetActive(false);
        creakyGate.SetActive(false);
        UpSound.SetActive(false);
        lost.SetActive(false);
        wooshSoundIn.SetActive(false);
        wooshSoundOut.SetActive(false);
        tractorSound.SetActive(false);
        if (wonSound != null)
        {
            wonSound.SetActive(false);
        }
        // The resolution is read only after three frames have passed.
        yield return null;
        yield return null;
        yield return null;
        res = Screen.currentResolution;
        if (res.refreshRate == 60)
        {
            QualitySettings.vSyncCount = 1;
        }
        if (res.refreshRate == 120)
        {
            QualitySettings.vSyncCount = 2;
        }
        print(QualitySettings.vSyncCount);
        // Both branches set vSyncCount, so the final value comes from this check and the
        // refresh-rate values above only reach the print. Below 3000 MHz, vSync is off and
        // targetFrameRate -1 uncaps the frame rate.
        if (SystemInfo.processorFrequency < 3000)
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = -1;
        }
        else
        {
            QualitySettings.vSyncCount = 1;
        }
        print(Application.persistentDataPath);
        // In the intro, time is frozen and Spin uses only frame yields and realtime waits. The
        // game starts later from the Start button or Enter.
        if (starting)
        {
            Time.timeScale = 0;
            StartCoroutine(Spin());
        }
        else
        {
            StartGame();
        }
    }
    void OnSceneLoaded()
    {
    }
    void Update()
    {
        // Each day is 2 seconds. For example, lengthOfPlay 60 at 10 seconds gives floor(50 / 2) =
        // 25 days. The singular text appears while 2 to 4 seconds remain.
        if (lengthOfPlay <= Time.timeSinceLevelLoad)
        {
            print("ending should trigger");
        }
        else if (Mathf.Floor((lengthOfPlay - Time.timeSinceLevelLoad) / 2) == 1)
        {
            Timer.text = "You have 1 day left of the rainy season";
        }
        else
        {
            Timer.text = "You have " + Mathf.Floor((lengthOfPlay - Time.timeSinceLevelLoad) / 2) + " days left of the rainy season";
        }

        // Each active button is checked separately, so one Enter press acts on every button active
        // in that frame.
        if (StartButton.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                StartGame();
            }
        }

        if (SkipButton.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                SkipIntro();
            }
        }
        if (RestartButton.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                RestartButton.GetComponent<ChangeScene>().ChangeSceneFunction("current");
            }
        }

        if (NextLevelButton.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                NextLevelButton.GetComponent<ChangeScene>().ChangeSceneFunction("next");
            }
        }
    }

    /// <summary>
    /// Time is unfrozen here, so the WaitForSeconds in Ending counts lengthOfPlay scaled seconds
    /// from this call.
    /// </summary>
    public void StartGame()
    {
        startTime = Time.time;

        Time.timeScale = 1;



        PlayUI.SetActive(false);
        IntroBackground.SetActive(false);
        StartCoroutine(Ending());
        RainSounds.SetActive(true);
    }
    public void SkipIntro()
    {
        // This stops every coroutine on this component, not only Spin. Time stays frozen until
        // StartGame runs.
        StopAllCoroutines();
        NewsPaper1.gameObject.SetActive(false);
        NewsPaper2.gameObject.SetActive(false);
        PlayUI.SetActive(true);
        PlayText.text = Instructions;
        StartButton.SetActive(true);
        TypeSound.SetActive(false);
        wooshSoundIn.SetActive(false);
        wooshSoundOut.SetActive(false);
    }
    void OnLevelWasLoaded()
    {
        print("loaded");
    }

    /// <summary>
    /// The power script is stopped before the ending plays. This runs at timeScale 1 because the
    /// physics push on the tractor and the scaled waits need time to pass.
    /// </summary>
    IEnumerator Ending()
    {
        yield return new WaitForSeconds(lengthOfPlay);
        powerScript.Stop();
        OutOfPowerUI.SetActive(false);
        Time.timeScale = 1;
        CameraOrientation.enabled = true;
        print("Ending has triggered");
        TractorSmoke.SetActive(true);
        tractorSound.SetActive(true);
        creakyGate.SetActive(true);
        // Thirty frames of 3 degrees open each gate 90 degrees, in opposite directions.
        for (int i = 0; i < 30; i++)
        {
            Gate.eulerAngles = new Vector3(0, Gate.eulerAngles.y + 3, 0);
            Gate2.eulerAngles = new Vector3(0, Gate2.eulerAngles.y - 3, 0);
            yield return null;
        }
        creakyGate.SetActive(false);
        Gate = null;
        Gate2 = null;
        // The tractor gets twenty frames of forward acceleration. It then rolls for 7 seconds
        // before becoming kinematic, which freezes it.
        for (int i = 0; i < 20; i++)
        {
            Tractor.GetComponent<Rigidbody>().AddForce(Tractor.forward * 50, ForceMode.Acceleration);
            yield return null;
        }
        yield return new WaitForSeconds(7);
        Tractor.GetComponent<Rigidbody>().isKinematic = true;
        tractorSound.SetActive(false);
        yield return new WaitForSeconds(2);
        StartCoroutine(End());
    }

    IEnumerator End()
    {
        // Time is frozen from here, so every later wait in End is realtime.
        Time.timeScale = 0;
        float AllHealth = 0;
        print("ggg");
        // Health is summed over the children of each child of Potatoes. A child whose lookup
        // throws a NullReferenceException adds nothing.
        foreach (Transform tree in Potatoes)
        {
            foreach (Transform potato in tree)
            {
                print("fff");
                try
                {
                    AllHealth += potato.GetComponent<Potatos>().health;
                }
                catch (System.NullReferenceException) { }
            }
        }
        print("lll");
        print(AllHealth);
        // The total is scaled and floored to whole kg. For example, a health total of 4.567
        // becomes 456.
        AllHealth *= 100;
        AllHealth = Mathf.Floor(AllHealth);
        RainSounds.SetActive(false);
        Counter.SetActive(true);
        Kg.text = 0 + " kg";
        yield return new WaitForSecondsRealtime(1);
        print("dec");
        print(AllHealth);
        UpSound.SetActive(true);
        // Each step shows AllHealth / (AllHealth / 30) * (i + 1), which is 30 kg per frame, and
        // turns the dial 3 degrees. For 456 the bound is 15.2 - 1 = 14.2, so 15 frames show 30 to
        // 450 before the exact 456. A total of 0 skips the loop.
        for (int i = 0; i < (0.1f * AllHealth / 3) - 1; i++)
        {
            Kg.text = Mathf.Floor((AllHealth / (0.1f * AllHealth / 3)) * (i + 1)) + " kg";
            Pivot.eulerAngles = new Vector3(0, 0, Pivot.eulerAngles.z - 3);
            yield return null;
        }
        UpSound.SetActive(false);
        Kg.text = Mathf.RoundToInt(AllHealth) + " kg";
        yield return new WaitForSecondsRealtime(2f);
        LetterParent.SetActive(true);
        Counter.SetActive(false);
        NextLevelButton.SetActive(false);
        RestartButton.SetActive(false);
        // Winning needs strictly more than HealthToWin. A tie loses.
        if (AllHealth > HealthToWin)
        {
            LetterEnding.SetActive(true);
            LetterEnding.GetComponent<Image>().sprite = Win;
            NextLevelButton.SetActive(true);
            // Level1 resets the running total. Any other level adds its amount to the saved total.
            if (SceneManager.GetActiveScene().name == "Level1")
            {
                PlayerPrefs.SetInt("Total", Mathf.RoundToInt(AllHealth));
            }
            else
            {
                print(PlayerPrefs.GetInt("Total"));
                PlayerPrefs.SetInt("Total", PlayerPrefs.GetInt("Total") + Mathf.RoundToInt(AllHealth));
            }
            hasFinished = true;
            takeAway = Mathf.RoundToInt(AllHealth);
            PlayerPrefs.Save();
            // The grand total counts up at AllHealth / (0.02 * AllHealth / 3) = 150 kg per frame.
            // For example, 3000 gives 19 frames, showing 150 to 2850, and then the exact 3000.
            if (SceneManager.GetActiveScene().name == "Level5")
            {
                TotalCounter.SetActive(true);
                TotalKg.text = 0 + " kg";
                LetterParent.SetActive(false);
                yield return new WaitForSecondsRealtime(1);
                AllHealth = PlayerPrefs.GetInt("Total");
                print(PlayerPrefs.GetInt("Total"));
                print(AllHealth);
                UpSound.SetActive(true);
                for (int i = 0; i < (0.02f * AllHealth / 3) - 1; i++)
                {
                    TotalKg.text = Mathf.Floor((AllHealth / (0.02f * AllHealth / 3)) * (i + 1)) + " kg";
                    TotalPivot.eulerAngles = new Vector3(0, 0, TotalPivot.eulerAngles.z - 3);
                    yield return null;
                }
                UpSound.SetActive(false);
                TotalKg.text = Mathf.RoundToInt(AllHealth) + " kg";
                yield return new WaitForSecondsRealtime(2f);
                TotalCounter.SetActive(false);
                LetterParent.SetActive(true);
            }
            // wonSound is optional, and Start checks it for null in the same way.
            if (wonSound != null)
            wonSound.SetActive(true);
        }
        else
        {
            LetterEnding.SetActive(true);
            LetterEnding.GetComponent<Image>().sprite = Lose;
            lost.SetActive(true);
            RestartButton.SetActive(true);
        }
    }

    /// <summary>
    /// The level's amount is subtracted only if End recorded a win here. This keeps the total from
    /// losing an amount that was never added.
    /// </summary>
    public void Retry()
    {
        if (hasFinished)
        {
            PlayerPrefs.SetInt("Total", PlayerPrefs.GetInt("Total") - takeAway);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Each newspaper turns 36 times by 10 degrees, which is a full turn. It grows by 0.025 per
    /// frame up to 0.875, then shrinks from 0.9 back to 0.025 on the way out.
    /// </summary>
    IEnumerator Spin()
    {
        yield return null;
        IntroBackground.SetActive(true);
        NewsPaper1.gameObject.SetActive(true);
        wooshSoundIn.GetComponent<AudioSource>().time = 0;
        wooshSoundIn.SetActive(true);
        wooshSoundIn.GetComponent<AudioSource>().Play();
        NewsPaper1.localScale = new Vector3(0.1f,0.1f,0.1f);
        for (int i = 0; i < 36; i++)
        {
            NewsPaper1.eulerAngles = new Vector3(0, 0, NewsPaper1.eulerAngles.z + 10);
            float scaleCurrent = 0.025f * i;
            NewsPaper1.localScale = new Vector3(scaleCurrent, scaleCurrent, scaleCurrent);
            yield return null;
        }
        wooshSoundIn.SetActive(false);
        wooshSoundIn.GetComponent<AudioSource>().time = 0;
        yield return new WaitForSecondsRealtime(1);
        wooshSoundOut.SetActive(true);
        print("down");
        for (int i = 36; i > 0; i--)
        {
            NewsPaper1.eulerAngles = new Vector3(0, 0, NewsPaper1.eulerAngles.z - 10);
            float scaleCurrent = 0.025f * i;
            NewsPaper1.localScale = new Vector3(scaleCurrent, scaleCurrent, scaleCurrent);
            yield return null;
        }
        wooshSoundOut.SetActive(false);
        wooshSoundOut.GetComponent<AudioSource>().time = 0;
        wooshSoundIn.SetActive(true);
        NewsPaper1.gameObject.SetActive(false);
        NewsPaper2.gameObject.SetActive(true);
        NewsPaper2.localScale = new Vector3(0.1f,0.1f,0.1f);
        for (int i = 0; i < 36; i++)
        {
            NewsPaper2.eulerAngles = new Vector3(0, 0, NewsPaper2.eulerAngles.z + 10);
            float scaleCurrent = 0.025f * i;
            NewsPaper2.localScale = new Vector3(scaleCurrent, scaleCurrent, scaleCurrent);
            yield return null;
        }
        wooshSoundIn.SetActive(false);
        yield return new WaitForSecondsRealtime(1);
        wooshSoundOut.SetActive(true);
        for (int i = 36; i > 0; i--)
        {
            NewsPaper2.eulerAngles = new Vector3(0, 0, NewsPaper2.eulerAngles.z - 10);
            float scaleCurrent = 0.025f * i;
            NewsPaper2.localScale = new Vector3(scaleCurrent, scaleCurrent, scaleCurrent);
            yield return null;
        }
        wooshSoundOut.SetActive(false);
        NewsPaper2.gameObject.SetActive(false);
        PlayUI.SetActive(true);
        StartButton.SetActive(false);
        PlayText.text = string.Empty;
        TypeSound.SetActive(true);
        // One character is added every typeSpeed realtime seconds, because time is still frozen.
        for (int i = 0; i < Instructions.Length; i++)
        {
            PlayText.text += Instructions[i];
            yield return new WaitForSecondsRealtime(typeSpeed);
        }
        TypeSound.SetActive(false);
        StartButton.SetActive(true);
        SkipButton.SetActive(false);
    }
}

/*
 * Uses a UI Slider as a power gauge that drains each physics step by the distance decreasseOnMove
 * has moved, times decreaseMultiplyer, and by a fixed 0.1 per Hit. The Flash coroutine blinks a
 * warning while the value is between 0 and 0.1. At exactly 0 it speeds time to 5x, shows the
 * out-of-power UI and disables PlayerMain. Stop disables movement and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Power : MonoBehaviour {
    public float decreaseMultiplyer;
    public Transform decreasseOnMove;
    public Slider slider;
    Vector3 beforePosition;
    public GameObject RunOutOfPowerUI;
    public Image flash;
    public Color normal;
    public Color flashing;
    public float timeOfFlash;
    public GameObject warning;
    public PlayerMain movment;
    // Use this for initialization
    IEnumerator Start ()
    {
        beforePosition = decreasseOnMove.position;
        slider = GetComponent<Slider>();
        flash.color = normal;
        warning.SetActive(false);
        movment.enabled = true;
        StartCoroutine(Flash());
        // With an inspector value of 1, each unit moved drains 0.04, so 10 units take off 0.4.
        decreaseMultiplyer *= .04f;
        yield return null;
    }

    void FixedUpdate ()
    {
        slider.value -= (decreasseOnMove.position - beforePosition).magnitude * decreaseMultiplyer;
        // Storing the current position makes each step charge only the distance moved since the
        // last step.
        beforePosition = decreasseOnMove.position;
    }

    public void Hit()
    {
        // A crash takes a fixed share off the gauge.
        slider.value -= 0.1f;
    }
    IEnumerator Flash()
    {
        while (true)
        {
            // Waits in real time, so the blink rate stays the same after timeScale is changed.
            while (slider.value < 0.1f && slider.value > 0)
            {
                warning.SetActive(true);
                flash.color = flashing;
                yield return new WaitForSecondsRealtime(timeOfFlash);
                flash.color = normal;
                yield return new WaitForSecondsRealtime(timeOfFlash);
            }

            flash.color = normal;
            warning.SetActive(false);
            yield return null;
            // Only an exact 0 triggers this; the 0.1 to 0 blink range above excludes it.
            if (slider.value == 0)
            {
                Time.timeScale = 5;
                RunOutOfPowerUI.SetActive(true);
                movment.enabled = false;
                // This wait uses scaled time, so at timeScale 5 it lasts about 24 real seconds
                // before the loop checks again.
                yield return new WaitForSeconds(120);
            }
        }
    }
    public void Stop()
    {
        movment.enabled = false;
        Destroy(this);
    }
}

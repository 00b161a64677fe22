/*
 * Drives a light's intensity from a game clock that wraps every 24 hours, brightest at hour 12 and
 * dimmest at 0.
 */
using UnityEngine;

public class TimeOfDay : MonoBehaviour
{
    public Light lightDay;
    public float hour;
    public float minIntestity = 0.8f;
    public float speed = 200;
    public float intensityDown = 3;
    public float intensity = 1;
    // Use this for initialization
    void Start()
    {
        lightDay = GetComponent<Light>();

    }

    // Update is called once per frame
    void Update()
    {
        // With speed 200, one game hour takes 18 seconds and a full day 432 seconds.
        hour = Time.time * speed / 3600 % 24;
        if(hour <= 12)
        {
            intensity = hour;
        }
        else
        {
            intensity = 24 - hour;
        }

        // Intensity runs 0 to 12, so the defaults give 0.8 at midnight and 4.8 at noon.
        lightDay.intensity = intensity / intensityDown + minIntestity;
    }
}

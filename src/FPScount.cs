/*
 * Shows the frame rate of the most recent frame as a whole number in the top-left corner.
 */
using UnityEngine;

public class FPScount : MonoBehaviour
{
    string _text;
    float _delta;
    // Update is called once per frame
    void Update()
    {
        // A lerp factor of 1 returns the new frame time, so nothing is averaged.
        _delta = Mathf.Lerp(_delta, Time.unscaledDeltaTime, 1.0f);
        float fps = 1.0f / _delta;
        _text = string.Format("{0:0.} fps", fps);
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(10, 10, 300, 20));
        GUILayout.Label(_text);
        GUILayout.EndArea();
    }
}

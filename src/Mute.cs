/*
 * Keeps the audio object and the button sprite in step with a saved "soundOn" flag (1 or 0). The
 * flag is read on enable and written on every toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour
{
    public GameObject theAudio;
    public Sprite mute;
    public Sprite unmute;
    public Image button;

    bool playing;

    private void OnEnable()
    {
        playing = true;
        // With no saved key, playing is true, and neither the audio object nor the sprite is
        // changed.
        if(PlayerPrefs.HasKey("soundOn") == true)
        {
            playing = PlayerPrefs.GetInt("soundOn") == 1;
            theAudio.SetActive(playing);
            UpdateSprite();
        }
       
    }
    public void Toggles()
    {
        playing = !playing;
        theAudio.SetActive(playing);
        PlayerPrefs.SetInt("soundOn", playing ? 1 : 0);
        PlayerPrefs.Save();
        UpdateSprite();
    }

    public void UpdateSprite()
    {
        if (playing)
        {
            // While sound plays, the button shows the unmute sprite.
            button.sprite = unmute;
        }
        else
        {
            button.sprite = mute;
        }
    }
}

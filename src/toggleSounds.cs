/*
 * Mutes and unmutes all game audio from a UI button and shows a matching sprite on this object's
 * Image. Start reads the state from the listener volume, and toggle flips the volume between 0 and
 * 1, saves it to PlayerPrefs as "volume" and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class toggleSounds : MonoBehaviour
{
    public Sprite soundsOn; 
    public Sprite soundsOff; 
    public bool soundactive;

    void Start() {
        // This is an exact comparison, so any volume other than 1, such as 0.5, starts as off.
        if(AudioListener.volume == 1)
        {
            soundactive = true;
        }
        else
        {
            soundactive = false;
        }

        if (soundactive == true)
        {
            GetComponent<Image>().sprite = soundsOn;
        }
        else
        {
            GetComponent<Image>().sprite = soundsOff;

        }
    }
    public void toggle()
    {
        if (soundactive == true)
        {
            AudioListener.volume = 0f;
            PlayerPrefs.SetInt("volume", 0);
            GetComponent<Image>().sprite = soundsOff;


        }
        else
        {
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("volume", 1);
            GetComponent<Image>().sprite = soundsOn; 
        }
        // The flag flips last because each branch above acts on the old value.
        soundactive = !soundactive;
    }
    void Update() {
    
    }
}

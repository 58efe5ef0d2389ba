/*
 * Toggles game audio with one button. The PlayerPrefs key Sound holds 0 for on (the default when
 * unset) and 1 for muted; Start applies the stored state and the click handler flips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    public Sprite SoundOff;
    public Sprite SoundOn;
    // Start is called before the first frame update
    void Start()
    {
        // Any nonzero value counts as muted, so the listener is paused and the off sprite is
        // shown.
        if (PlayerPrefs.GetInt("Sound") != 0)
        {
            AudioListener.pause = true;

            GetComponent<Image>().sprite = SoundOff;
        }
        else 
        {
            AudioListener.pause = false;

            GetComponent<Image>().sprite = SoundOn;
        }
    }

    public void ButtonSoundClicked(Image img)
    {
        // The click sound plays before the toggle, so it is heard only when switching from muted
        // to on if the listener was paused.
        SoundController.Ins.PlaySoundEffect(0);

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound",1);
            img.sprite = SoundOff;
            AudioListener.pause = true;

        }
        else 
        { 
            PlayerPrefs.SetInt("Sound", 0);
            img.sprite = SoundOn;
            AudioListener.pause = false;

        }
    }
}

/*
 * Joystick mode picker: Start applies the saved mode, Dynamic2 by default, and ButtonClick
 * highlights child number mode, saves it under "Joytick" and applies it. Child order must match
 * JoytickMode's integer values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonChooseJoytick : MonoBehaviour {
    public int Mode;
    public Sprite On, Off;
    // Use this for initialization
    void Start () {
        GameController.Instance.JoyTick.JoytickMode = (JoytickMode)PlayerPrefs.GetInt("Joytick", (int)JoytickMode.Dynamic2);
        ButtonClick(PlayerPrefs.GetInt("Joytick", (int)JoytickMode.Dynamic2));
    }

    public void ButtonClick(int mode) {
        Reset();
        transform.GetChild(mode).GetComponent<Image>().sprite = On;
        PlayerPrefs.SetInt("Joytick", mode);
        GameController.Instance.JoyTick.JoytickMode = (JoytickMode)mode;
    }

    private void Reset() {
        foreach(Transform child in transform) {
            child.GetComponent<Image>().sprite = Off;
        }
    }
}

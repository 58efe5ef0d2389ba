/*
 * Controls a quit confirmation panel: it is hidden at start, opened by ShowPopUp and closed by
 * NoClick, YesClick quits the app and RateClick opens a store page.
 */
using UnityEngine;

public class PopupQuit : MonoBehaviour
{
	public GameObject Popup;
	// Use this for initialization
	void Start ()
    {
        Popup.SetActive(false);
	}
	
    public void ShowPopUp()
    {
        Popup.SetActive(true);
    }

    public void YesClick()
    {
        Application.Quit();
    }

	public void NoClick ()
    {
        Popup.SetActive(false);
    }

	public void RateClick()
    {
        Application.OpenURL("market://details?id=com.example.bombergame");
    }
}

/*
 * Runs the home menu. It restores the sound toggle from the Sound preference, where nonzero means
 * muted. For two specific SDK symbols it routes escape and quit through the SDK manager, and it
 * loads scenes for play, quest and the Christmas mode. Quitting resets Sound to 0, so the next
 * launch starts unmuted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomePage : MonoBehaviour 
{
	public Sprite SoundOn;

	public Sprite SoundOff;

	public Image Sound;

	private void Start()
	{

		if (PlayerPrefs.GetInt("Sound") != 0)
		{
			AudioListener.pause = true;
			Sound.sprite = SoundOff;
		} else 
		{
			AudioListener.pause = false;
			Sound.sprite = SoundOn;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			// For these two SDK symbols the SDK manager handles quitting and the quit popup is
			// skipped.
			if (SDKManager.GetInstance ().symbol == "爱奇艺" || SDKManager.GetInstance().symbol == "OPPO") 
			{
				SDKManager.GetInstance ().Quit_Unity ();
				return;
			} 
			GetComponent<PopupQuit> ().ShowPopUp();
		}
	}

	private void OnApplicationQuit()
	{
		print ("Quit");
		PlayerPrefs.SetInt("Sound", 0);
	}

	public void ButtonPlayClicked()
	{
		SoundController.Ins.PlaySoundEffect (0);
		SceneManager.LoadScene ("Level");
	}

	public void ButtonMoreClicked()
	{

	}

	public void ButtonRateClicked()
	{

	}

	public void ButtonShareClicked()
	{
		SoundController.Ins.PlaySoundEffect (0);
	}

	public void ButtonSoundClicked(Image img)
	{
		SoundController.Ins.PlaySoundEffect (0);
		// The toggle switches between 0 (listener running, SoundOn sprite) and 1 (listener paused,
		// SoundOff sprite). The Image passed in is updated, not the Sound field.
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			PlayerPrefs.SetInt("Sound", 1);
			img.sprite = SoundOff;
			AudioListener.pause = true;
		}
		else 
		{
			PlayerPrefs.SetInt ("Sound", 0);
			img.sprite = SoundOn;
			AudioListener.pause = false;
		}
	}

	public void ButtonQuitClicked()
	{
		SoundController.Ins.PlaySoundEffect (0);
		if (SDKManager.GetInstance ().symbol == "爱奇艺" || SDKManager.GetInstance().symbol == "OPPO") 
		{
			SDKManager.GetInstance ().Quit_Unity ();
			return;
		} 
		Application.Quit ();
	}

	public void ButtonQuestClicked()
	{
		SceneManager.LoadScene ("Popup1");
	}

	public void ButtonChristmasClick()
	{
		// ChristmasMode is set to 1 in PlayerPrefs before the same Level scene that the play
		// button uses is loaded.
		PlayerPrefs.SetInt ("ChristmasMode", 1);
		SceneManager.LoadScene ("Level");
	}
}

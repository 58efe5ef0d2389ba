/*
 * Fills a level button's three star slots with on or off sprites taken from the level page, or
 * hides all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour 
{
	public List<Image> Stars;

	public void SetStar(int numStar)
	{
		for (int i = 0; i < numStar; i++)
		{
			Stars [i].sprite = PageLevelScript.Instance.StarOn;
			Stars [i].gameObject.SetActive (true);
		}
		// The slots from numStar up to the third get the off sprite, so 2 stars gives on, on, off.
		for (int i = numStar; i < 3; i++)
		{
			Stars [i].sprite = PageLevelScript.Instance.StarOff;
			Stars [i].gameObject.SetActive (true);
		}
	}

	public void HideStars()
	{
		for (int i = 0; i < 3; i++)
		{
			Stars [i].gameObject.SetActive (false);
		}
	}
}

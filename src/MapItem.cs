/*
 * Swaps this object's Image sprite between the open and locked sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapItem : MonoBehaviour 
{
	public Sprite On;

	public Sprite Off;
	
	public void OpenMap()
	{
		GetComponent<Image> ().sprite = On;
	}

	public void LockMap()
	{
		GetComponent<Image> ().sprite = Off;
	}

}

/*
 * Recycles its own game object when RemoveEffect is called.
 */
using UnityEngine;

public class MonsterDieEffect : MonoBehaviour 
{
	public void RemoveEffect()
	{
		gameObject.Recycle ();
	}
}

/*
 * Defines a monster that enters only free cells that hold no bomb.
 */
using UnityEngine;

public class Monster1 : MonsterScript
{
	public override bool CheckCell (BlockScript block)
	{
		if (block.Id == GameController.Instance.FreeId && !block.IsBom) 
		{
			Move (block.transform.position);
			return true;
		}
		return false;
	}
}

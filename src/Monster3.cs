/*
 * Defines a monster limited to free cells without a bomb. Its Spine skin follows the direction:
 * Back for 1, Side for 2 and 4, Front for 3. Unlike the breakable-cell monster, it runs the base
 * animation handler after the skin change rather than before.
 */
using UnityEngine;
using Spine.Unity;

public class Monster3 : MonsterScript 
{
	public Animator Ani;

	public SkeletonAnimation Ske;

	public override bool CheckCell (BlockScript block)
	{
		if (block.Id == GameController.Instance.FreeId && !block.IsBom) 
		{
			Move (block.transform.position);
			return true;
		}
		return false;
	}

	public override void ChangeAnimation(int direct)
	{
		if (direct == 1) 
		{
			Ske.skeleton.SetSkin ("Back");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		} 
		else if (direct == 2)
		{
			Ske.skeleton.SetSkin ("Side");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		}
		else if (direct == 4) 
		{
			Ske.skeleton.SetSkin ("Side");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		}
		else if (direct == 3) 
		{
			Ske.skeleton.SetSkin ("Front");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		}
		base.ChangeAnimation (direct);
	}
}

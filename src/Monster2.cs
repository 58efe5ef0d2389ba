/*
 * Defines a monster that enters free or breakable cells without a bomb, and swaps its Spine skin
 * by direction. It shows Back for 1, Side for 2 and 4, and Front for 3, each time restarting the
 * looping animation. The base handler runs first. Facing left or right comes from MonsterScript's
 * x-scale flip, not from the skin.
 */
using UnityEngine;
using Spine.Unity;

public class Monster2 : MonsterScript 
{
	public SkeletonAnimation Ske;

	private void OnEnable()
	{
	}

	public void LoadSke()
	{
		Ske.skeleton.SetSkin("Front");
		Ske.skeleton.SetSlotsToSetupPose();
	}

	public override bool CheckCell (BlockScript block)
	{
		if ((block.Id == GameController.Instance.FreeId || block.Id == GameController.Instance.BreakId) && !block.IsBom) 
		{
			Move (block.transform.position);
			return true;
		}
		return false;
	}

	public override void ChangeAnimation(int direct)
	{
		base.ChangeAnimation (direct);
		if (direct == 1) 
		{
			Ske.Skeleton.SetSkin ("Back");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		} 
		else if (direct == 2)
        {
            Ske.Skeleton.SetSkin("Side");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		}
		else if (direct == 4) 
		{
			Ske.Skeleton.SetSkin ("Side");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		}
		else if (direct == 3) 
		{
			Ske.Skeleton.SetSkin ("Front");
			Ske.skeleton.SetSlotsToSetupPose();
			Ske.AnimationState.SetAnimation(0, "animation", true);
		}
	}
}

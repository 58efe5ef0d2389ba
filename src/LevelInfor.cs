/*
 * Holds a per-level progress record: whether the level is unlocked, its star count and its score.
 */
using UnityEngine;

public class LevelInfor
{
	public bool IsOpen;

	public int NumStar;

	public int Score;
}

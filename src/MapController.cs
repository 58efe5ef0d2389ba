/*
 * Holds a singleton, set in Awake, that reads blocks and their world positions from
 * GameController's grid by row and column. CheckNeighbor always returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
	public static MapController Instance;

	public const float BLOCK_SIZE = 0.64f;

	public AStarNode[,] Nodes;

	private void Awake()
	{
		Instance = this;
	}

	public Vector3 GetPosByRowColl(int row, int coll)
	{
		return GameController.Instance.Blocks[row,coll].transform.position;
	}

	public List<Vector2> CheckNeighbor(int row, int coll)
	{
		return null;
	}

	public BlockScript GetBlockByRowColl(int row, int coll)
	{
		return GameController.Instance.Blocks[row,coll];
	}
}

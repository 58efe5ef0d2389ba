/*
 * Base class for grid-walking monsters. While the board is playing, each frame without a move in
 * progress picks a random direction (0 left, 1 up, 2 right, 3 down). It asks the subclass's
 * CheckCell whether that neighbour can be entered, and a yes starts a DOTween move. When the tween
 * ends, Row and Coll advance and the same direction is tried again, so the monster goes straight
 * until blocked. Init must run first so Row and Coll match the grid.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterScript : CellInfor 
{
	public int Direct;

	public float MoveSpeed = 1;

	public bool IsComplete;

	public bool IsLive = true;

	public virtual void Start()
	{
		Direct = Random.Range (0, 4);
	}

	public virtual void Update()
	{
		if (GameBoard.Instance.GetState () != BoardStates.Playing) 
		{
			return;
		}
		if (!IsComplete) 
		{
			RandomDirect ();
		}
		transform.OrderByY ();
	}

	private void CheckNext()
	{
		Vector3 scale = transform.localScale;
		if (Direct == 0) 
		{
			ChangeAnimation (2);
			if (CheckCell (GameController.Instance.Blocks [Row, Coll - 1])) 
			{
				// A positive x scale when moving left and a negative one when moving right make
				// the side sprite face the direction of travel.
				scale.x = Mathf.Abs (scale.x);
				transform.localScale = scale;
			} 
			else 
			{
				// Clearing IsComplete lets the next Update choose a new random direction.
				IsComplete = false;
			}
		}
		else if (Direct == 1) 
		{
			ChangeAnimation (1);
			if (!CheckCell (GameController.Instance.Blocks [Row - 1, Coll])) 
			{
				IsComplete = false;
			}
		}
		else if (Direct == 2) 
		{
			ChangeAnimation (4);
			if (CheckCell (GameController.Instance.Blocks [Row, Coll + 1])) 
			{
				scale.x = -Mathf.Abs (scale.x);
				transform.localScale = scale;
			} 
			else 
			{
				IsComplete = false;
			}
		}
		else if (Direct == 3) 
		{
			ChangeAnimation (3);
			if (!CheckCell (GameController.Instance.Blocks [Row + 1, Coll])) 
			{
				IsComplete = false;
			}
		}
	}

	public virtual bool CheckCell(BlockScript block)
	{
		return false;
	}

	private void RandomDirect()
	{
		Direct = Random.Range (0, 4);
        CheckNext ();
	}

	public void Move(Vector3 pos)
	{
		IsComplete = true;
		transform.DOMove (pos, MoveSpeed).SetEase (Ease.Linear).OnComplete (MoveComplete);
	}

	private void MoveComplete()
	{
		if (Direct == 0) 
		{
			Coll--;
		}
		if (Direct == 1) 
		{
			Row--;
		}
		if (Direct == 2) 
		{
			Coll++;
		}
		if (Direct == 3) 
		{
			Row++;
		}
		// Row and Coll change only after the tween ends, so during a move they still name the cell
		// being left.
		CheckNext ();
	}

	internal void Init (int row, int col)
	{
		IsComplete = false;
		Row = row;
		Coll = col;
		transform.position = GameController.Instance.Blocks [row, col].transform.position;
	}

	public virtual void ChangeAnimation(int direct)
	{
	}
}

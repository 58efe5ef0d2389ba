/*
 * Places a pickup at a block's position, shows an overlay animation on its first child, and when
 * collected applies one of six bonuses to the shared GameController before recycling itself.
 * SetGift must run first: it links the gift to the block and copies the block's gift index. That
 * index picks the sprite and selects the bonus in CollectGift. ActiveCanRemove and ShowGift both
 * drive the same child overlay, and ActiveCanRemove stops a running ShowGift coroutine before
 * CanRemove turns true.
 */
using UnityEngine;
using System.Collections;

public class GiftScript : CellInfor 
{
	public SpriteRenderer Img;

	private int IdGift;

	public bool CanRemove;

	private Coroutine _show;

	private void OnEnable()
	{
		// Each time a pooled instance is re-enabled, its overlay is hidden, so a reused gift
		// starts without a visible animation.
		transform.GetChild (0).gameObject.SetActive (false);
	}

	public void SetGift(BlockScript block)
	{
		block.Gift = this;
		CanRemove = false;
		IdGift = block.IdGift;
		transform.SetParent (GameController.Instance.transform);
		transform.position = block.transform.position;
		Img.sprite = GameController.Instance.ImgGift [IdGift];
	}

	public void ActiveCanRemove()
	{
		transform.GetChild (0).gameObject.SetActive (true);
		transform.GetChild (0).GetChild (0).GetComponent<Animator> ().Play ("Show1");
		if (_show != null)
		{
			StopCoroutine (_show);
		}
		// CanRemove stays false for 0.3 seconds after the Show1 animation starts.
		Invoke ("SetCanRemove", 0.3f);
	}

	private void SetCanRemove()
	{
		CanRemove = true;
	}

	public void CollectGift()
	{
		// Bomb size, bomb count, life and speed each stop at 5, while points and time have no cap.
		// An index outside 0 to 5 grants nothing but still plays the sound and recycles.
		switch (IdGift) 
		{
		
		case 0:
			if (GameController.Instance.BombSize < 5)
			{
				GameController.Instance.BombSize++;
				GameController.Instance.UpdateBomSize ();
			}
            break;

		case 1:
			GameController.Instance.CongDiem (50, transform.position);
			break;

		case 2:
			if (GameController.Instance.NumBomb < 5)
			{
				GameController.Instance.NumBomb++;
				// Both NumBomb and CurNumBomb rise by one.
				GameController.Instance.CurNumBomb++;
				GameController.Instance.UpdateNumBomb ();
			}
			break;

		case 3:
			if (GameController.Instance.Life < 5)
			{
				GameController.Instance.Life++;
				GameController.Instance.UpdateLife ();
			}
			break;

		case 4:
			GameController.Instance.TimePlay += 15f;
			GameController.Instance.UpdateTime ();
			break;

		case 5:
			if (GameController.Instance.NumSpeed < 5)
			{
				GameController.Instance.NumSpeed++;
				GameController.Instance.UpdateSpeed ();
			}
			break;

		default:
			break;
		}
		SoundController.Ins.PlaySoundEffect (2);
		gameObject.Recycle ();
	}

	public void ShowGift()
	{
		if (_show != null)
		{
			StopCoroutine (_show);
		}
		_show = StartCoroutine (ShowGiftAnimation ());
	}

	private IEnumerator ShowGiftAnimation()
	{
		transform.GetChild (0).gameObject.SetActive (true);
		Animator animator = transform.GetChild (0).GetChild (0).GetComponent<Animator> ();
		animator.Play ("Show2");
		// After 5 seconds the overlay hides, unless ShowGift restarts first, which stops this
		// coroutine and shows the overlay again.
		yield return new WaitForSeconds (5f);
		transform.GetChild (0).gameObject.SetActive (false);
	}
}

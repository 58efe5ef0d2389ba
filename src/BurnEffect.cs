/*
 * Explosion cell: its trigger is live only for the first 0.3 s, and after LifeTime seconds it
 * clears IsBurnEffect on its block and destroys itself. SetCell must set Row and Coll before then
 * so the correct block is cleared.
 */
using UnityEngine;

public class BurnEffect : CellInfor {
    public float LifeTime = 1f;
    private void OnEnable() {
        GetComponent<CircleCollider2D>().enabled = true;
        Invoke("HideObject", LifeTime);
        Invoke("DisableCollider", 0.3f);
    }
    private void DisableCollider() {
        GetComponent<CircleCollider2D>().enabled = false;
    }

    public void HideObject() {
        CancelInvoke("HideObject");
        GameController.Instance.Blocks[Row, Coll].IsBurnEffect = false;
        Destroy(this.gameObject);
    }

    public void SetCell(int row,int coll) {
        Row = row;
        Coll = coll;
    }

    /// <summary>
    /// Monsters hit are passed to GameController.KillMonster; gifts are recycled only when their
    /// CanRemove is set.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll) {
        if(coll.tag == "Monster") {
            GameController.Instance.KillMonster(coll);
        }
        else if(coll.tag == "Gift") {
            if(coll.GetComponent<GiftScript>().CanRemove) {
                coll.gameObject.Recycle();
            }
        }
    }
}

/*
 * Map tile state: a block is walkable only while its Id equals GameController.FreeId and it holds
 * no bomb. SetState sets the Id, tags id 1 as "Ground" and applies TileImgs[2] behind other
 * sprites. ShowGift tweens the child "Animation" material to HideColor over 1 s, back to white 5 s
 * later over 0.3 s, and restarts the block's tweens.
 */
using UnityEngine;
using DG.Tweening;

public class BlockScript : CellInfor {
    public GiftScript Gift;
    public BomScript Bom;
    public bool IsBom;
    public bool IsBurnEffect;
    public int IdGift;
    private Vector3 _pos;

    public void Init(int id = 0) {
        transform.OrderByY();
    }

    public void SetState(int id) {
        Id = id;
        if(id == 1) {
            tag = "Ground";
        }
        var render = GetComponent<SpriteRenderer>();
        render.sprite = GameController.Instance.TileImgs[2];
        render.sortingOrder = -1;
    }

    public void ShowGift() {
        transform.Find("Animation").GetComponent<SpriteRenderer>().material.DOColor(GameController.Instance.HideColor,1).OnComplete(()=> {
            transform.Find("Animation").GetComponent<SpriteRenderer>().material.DOColor(Color.white, 0.3f).SetDelay(5);
        });
        transform.DORestart(true);
    }

    public bool CheckCanMoveToThisCell() {
        return Id == GameController.Instance.FreeId && !IsBom;
    }

}

/*
 * Controls the grid-walking player: stepping toward a target cell, tracking its row and column,
 * picking facing animations, and handling deaths, pickups and the exit. Move2 is the entry point:
 * the direction helpers choose NextBlock, Trans moves toward it, and CallRowColl recomputes Row
 * and Coll from the position. The isHor flag keeps motion on one axis. To turn, the player first
 * re-targets the current cell and switches axis only once it sits exactly on that cell's centre.
 * Lives, board state, speed and the cell grid live in GameController and GameBoard.
 */
using DG.Tweening;

using UnityEngine;

public class PlayerScript : CellInfor
{
    //Core
    public PlayerController PlayerCtrl;
    public Transform Trans;
    public Animator PlayerAni;

    //Para
    public Spine.Unity.SkeletonAnimation PlayerSke;
    /// <summary>
    /// 0 once the player rests on NextBlock; otherwise 1 left, 2 up, 3 right or 4 down, as set by
    /// the move helpers.
    /// </summary>
    int _direct;
    /// <summary>
    /// Facing scales for the animator; Left is the starting scale mirrored on x.
    /// </summary>
    public Vector2 Left, Right;
    public BlockScript NextBlock;
    public BlockScript CurBlock;
    /// <summary>
    /// True while travelling along a row, false while travelling along a column.
    /// </summary>
    public bool isHor;
    public int IndexPath;

    public bool isImmortal;
    Vector3 pos;

    Vector2 _oldPos;
    public bool IsUp, IsDown, IsSide, IsIdle;

    // Use this for initialization
    void Start () {
        transform.Find("Die").gameObject.SetActive(false);
        Left = Right = PlayerAni.transform.localScale;
        Left.x = -1;
    }

    public void ReLive()
    {
        transform.Find("Die").gameObject.SetActive(false);
        // Rebuilds both facing scales as Start does, and also pins Right.x to 1.
        Left = Right = PlayerAni.transform.localScale;
        Left.x = -1;
        Right.x = 1;
        // Revives with a single life and puts the board back into play.
        GameController.Instance.Life = 1;
        GameBoard.Instance.SetState(BoardStates.Playing);
        SoundController.Ins.PlaySoundEffect(3);
        GameController.Instance.UpdateLife();
        GameController.Instance.SetNewGame2();
        Debug.LogError("复活");
    }

    public void LoadPlayerStyle()
    {
        // Style 0 uses the Ske2 skeleton and the BomNoen bomb, and copies ImgGift[6] into slot 2;
        // any other value uses Ske1 and BomNormal.
        if (PlayerPrefs.GetInt("PlayerStyle") == 0)
        {
            GameController.Instance.BomPrefab = GameController.Instance.BomNoen;
            GameController.Instance.ImgGift[2] = GameController.Instance.ImgGift[6];
            transform.Find("Ske2").gameObject.SetActive(true);
            transform.Find("Ske1").gameObject.SetActive(false);
            PlayerSke = transform.Find("Ske2").GetComponent<Spine.Unity.SkeletonAnimation>();
        } else
        {
            GameController.Instance.BomPrefab = GameController.Instance.BomNormal;
            transform.Find("Ske1").gameObject.SetActive(true);
            transform.Find("Ske2").gameObject.SetActive(false);
            PlayerSke = transform.Find("Ske1").GetComponent<Spine.Unity.SkeletonAnimation>();
        }
        PlayerSke.skeleton.SetSkin("Front");
        PlayerSke.skeleton.SetToSetupPose();
        PlayerSke.AnimationState.SetAnimation(0, "idle", true);
    }

    // Update is called once per frame
    void Update()
    {
    }
    #region Move

    public void Move2(int id)
    {

        // Ignored unless the board is in play, so there is no movement or footstep sound outside a
        // running round.
        if (GameBoard.Instance.GetState() != BoardStates.Playing)
        {
            return;
        }

        transform.OrderByY();
        SoundController.Ins.PlayTiengBuocChan();
        // id 1 is left, 2 right, 3 up and 4 down; any other value keeps the previous NextBlock and
        // still moves toward it.
        if (id == 1)
        {
            MoveLeft();
        }
        else if (id == 2)
        {
            MoveRight();
        }
        else if (id == 3)
        {
            MoveUp();
        }
        else if (id == 4)
        {
            MoveDown();
        }
        // Each step is (Speed + NumSpeed/3) * deltaTime long, and MoveTowards never overshoots, so
        // the player can land exactly on the cell centre that the zero-distance checks test for.
        Trans.position = Vector2.MoveTowards(Trans.position, NextBlock.transform.position, (GameController.Instance.Speed + GameController.Instance.NumSpeed/3) * Time.deltaTime);
        CallRowColl();
        
        
        // z copies y so that depth follows the vertical position.
        pos = transform.position;
        pos.z = pos.y;
        transform.position = pos;

        // Rising plays the Back skin, falling plays the Front skin, and no vertical change plays
        // the Side skin.
        if (Trans.position.y > _oldPos.y)
        {
            ShowAnimUp();
        }
        else if (Trans.position.y < _oldPos.y)
        {
            ShowAnimDown();
        }
        else
        {
            ShowAnimSide();
        }

        _oldPos = Trans.position;


    }

    public void ShowAnimUp()
    {
        // The flags start each animation once per change instead of restarting it on every call.
        if (!IsUp)
        {
            IsUp = true;
            IsDown = false;
            IsSide = false;
            IsIdle = false;
            PlayerSke.skeleton.SetSkin("Back");
            PlayerSke.skeleton.SetToSetupPose();
            PlayerSke.AnimationState.SetAnimation(0, "move", true);
        }
    }
    public void ShowAnimDown()
    {
        if (!IsDown)
        {
            IsUp = false;
            IsDown = true;
            IsSide = false;
            IsIdle = false;
            PlayerSke.skeleton.SetSkin("Front");
            PlayerSke.skeleton.SetToSetupPose();
            PlayerSke.AnimationState.SetAnimation(0, "move", true);
        }
    }
    public void ShowAnimSide()
    {
        if (!IsSide)
        {
            IsUp = false;
            IsDown = false;
            IsSide = true;
            IsIdle = false;
            PlayerSke.skeleton.SetSkin("Side");
            PlayerSke.skeleton.SetToSetupPose();
            PlayerSke.AnimationState.SetAnimation(0, "move", true);
        }
    }

    public void ShowAnimIdle()
    {
        if (!IsIdle)
        {
            IsUp = false;
            IsDown = false;
            IsSide = false;
            IsIdle = true;
            PlayerSke.AnimationState.SetAnimation(0, "idle", true);
        }
    }

    void MoveLeft()
    {
        PlayerAni.transform.localScale = Left;

        // Moving along a column: re-target the current cell and switch to row movement only once
        // exactly centred. E.g. walking down and pressing left with a free left cell first
        // finishes at the current centre, and only the next call aims at Coll - 1.
        if (!isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll - 1]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];

                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0f)
                {
                    isHor = true;
                }
            }
        }
        else
        {
            // Already moving along a row, so target the neighbour directly.
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll - 1]))
            {
                isHor = true;
                _direct = 1;
                NextBlock = GameController.Instance.Blocks[Row, Coll - 1];
            }
        }
    }
    void MoveRight()
    {
        PlayerAni.transform.localScale = Right;

        if (!isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll + 1]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0f)
                {
                    isHor = true;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row, Coll + 1]))
            {
                isHor = true;
                _direct = 3;
                NextBlock = GameController.Instance.Blocks[Row, Coll + 1];
            }
        }
    }
    void MoveUp()
    {
        if (isHor)
        {
            // Same centring rule as MoveLeft, switching back to column movement.
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row - 1, Coll]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0f)
                {

                    isHor = false;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row - 1, Coll]))
            {
                _direct = 2;
                NextBlock = GameController.Instance.Blocks[Row - 1, Coll];
            }
        }
    }
    void MoveDown()
    {
        if (isHor)
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row + 1, Coll]))
            {
                NextBlock = GameController.Instance.Blocks[Row, Coll];
                if (Vector2.Distance(Trans.position, NextBlock.transform.position) == 0f)
                {

                    isHor = false;
                }
            }
        }
        else
        {
            if (CheckCanMoveToCell(GameController.Instance.Blocks[Row + 1, Coll]))
            {
                _direct = 4;
                NextBlock = GameController.Instance.Blocks[Row + 1, Coll];
            }
        }
    }

    /// <summary>
    /// A cell is walkable when its Id equals the grid's free id and it holds no bomb.
    /// </summary>
    bool CheckCanMoveToCell(BlockScript block)
    {
        return block.Id == GameController.Instance.FreeId && !block.IsBom;
    }

    void MoveToCenter()
    {
        NextBlock = GameController.Instance.Blocks[Row, Coll];
    }

    #endregion



    public void CallRowColl()
    {
        // Cells are BlockSize apart, and rows grow downward along negative y. The int cast
        // truncates, e.g. position (3.9, -2.5) with BlockSize 1 gives Row 2 and Coll 3.
        Row = (int)(-Trans.position.y / GameController.Instance.BlockSize);
        Coll = (int)(Trans.position.x / GameController.Instance.BlockSize);
        // Sitting exactly on the target marks the player as resting.
        if (NextBlock != null && Vector2.Distance(Trans.position, NextBlock.transform.position) == 0f)
        {
            _direct = 0;
        }
    }


    #region Member

    public void EndMove()
    {
        // Skips while the animator object is hidden, as it is after the final death.
        if (!PlayerAni.gameObject.activeInHierarchy)
        {
            return;
        }
        IsUp = IsDown = IsSide = false;
        PlayerSke.AnimationState.SetAnimation(0, "idle", true);
        SoundController.Ins.TatTiengBuocChan();
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Monster")
        {
            KillPlayer();
        }
        else if (coll.tag == "Gift")
        {
            coll.GetComponent<GiftScript>().CollectGift();
        }
        else if (coll.tag == "Effect")
        {
            KillPlayer();
        }
    }

    public void OnTriggerStay2D(Collider2D coll)
    {
        // The exit works only once CurNumMonster has reached NumMonster. Disabling the collider
        // stops the win from firing again on later stay frames.
        if(coll.tag == "Finish" && GameController.Instance.CurNumMonster >= GameController.Instance.NumMonster)
        {
            coll.enabled = false;
            transform.DOMove(coll.transform.position, 0.8f);
            transform.DOScale(Vector3.zero, 2f);
            GameController.Instance.SetWin();
        }
    }


    public void KillPlayer()
    {

        // While the shield from SetNew is active, every hit is ignored.
        if (isImmortal)
        {
            return;
        }

        // On the last life, the death plays only while the board is in play. The state then
        // becomes None, so further hits find it not Playing.
        if (GameController.Instance.GetLife() <= 1)
        {
            if (GameBoard.Instance.GetState() == BoardStates.Playing)
            {
                GameController.Instance.Life = 0;
                GameController.Instance.UpdateLife();
                transform.Find("Die").gameObject.SetActive(true);
                PlayerAni.gameObject.SetActive(false);
                PlayerSke.gameObject.SetActive(false);
                SoundController.Ins.PlaySoundEffect(3);
                GameBoard.Instance.SetState(BoardStates.None);
            }
        }
        else
        {
            // Otherwise spend a life, reset the player through GameController, and grant five
            // seconds of immortality.
            GameBoard.Instance.SetState(BoardStates.Playing);
            transform.Find("Die").gameObject.SetActive(false);
            SoundController.Ins.PlaySoundEffect(3);
            GameController.Instance.Life--;
            GameController.Instance.UpdateLife();
            SetNew();
            GameController.Instance.PlayerReset();
            int ran = Random.Range(0, 10);
        }
        
    }

    public void SetNew()
    {
        // Cancelling first restarts the timer, so an EndImmortal still pending from an earlier hit
        // cannot drop the new shield early.
        CancelInvoke("EndImmortal");
        isImmortal = true;
        transform.Find("Protect").gameObject.SetActive(true);
        Invoke("EndImmortal", 5);
    }

    void EndImmortal()
    {
        transform.Find("Protect").gameObject.SetActive(false);
        isImmortal = false;
    }
    #endregion

}

/*
 * Monster that walks a block grid, heading for one adjacent _target block at a time. Each frame
 * Move steps toward the target. On arrival it may turn at a junction, then takes the next free
 * cell in its direction or picks a random free direction, and updates the skin. SetDefault must
 * run first to fill _directs and snap to the start block. KillMonster stops updates, blinks the
 * sprite and recycles the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasicMonter : Cell {
    [SerializeField] private Animator _ani;
    public Spine.Unity.SkeletonAnimation Ske;
    /// <summary>
    /// _oldDirect is the last direction applied to the skeleton; ChangeAnimation does nothing while
    /// it equals _direct.
    /// </summary>
    [SerializeField] protected Directs _direct; private Directs _oldDirect;
    [SerializeField] protected BlockScript _target;
    protected bool _isFacingRight;
    /// <summary>
    /// World units per second passed to MoveTowards; subclasses read it too.
    /// </summary>
    protected float moveSpeed = 0.5f;
    /// <summary>
    /// Four walkability flags (1 free, 0 blocked) for up, down, left, right, filled by
    /// CheckAllDirect; slot i maps to Directs value i + 1.
    /// </summary>
    protected int[] _directs;
    public bool IsLive;

    public virtual void OnEnable() {
    }

    public virtual void Start() {
        SetDefault();
    }

    public virtual void Update() {
        if(!IsLive) {
            return;
        }
        Move();
        PosToRowColl();
        transform.OrderByY();
    }

    private void Move() {
        transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, Time.deltaTime*moveSpeed);
        if(Vector2.Distance(transform.position,_target.transform.position) < 0.01f) {
            // Random.Range with ints returns 0 to 4, so the turn attempt happens 2 times in 5
            // arrivals, and only at a junction.
            if(Random.Range(0,5) <= 1) {
                if(CheckCanDirect()) {
                    RandomDirect();
                }
            }
            if(_direct == Directs.Up) {
                if(GameController.Instance.Blocks[Row - 1, Coll].CheckCanMoveToThisCell()) {
                    _target = GameController.Instance.Blocks[Row - 1, Coll];
                }
                else {
                    // RandomDirect calls Move again, so a new free direction is chosen and its
                    // target set in the same frame; with no free neighbour nothing changes and the
                    // monster stays put.
                    RandomDirect();
                } 
            }
            else if(_direct == Directs.Down) {
                if(GameController.Instance.Blocks[Row + 1, Coll].CheckCanMoveToThisCell()) {
                    _target = GameController.Instance.Blocks[Row + 1, Coll];
                }
                else {
                    RandomDirect();
                }
            }
            else if(_direct == Directs.Left) {
                if(GameController.Instance.Blocks[Row,Coll-1].CheckCanMoveToThisCell()) {
                    _target = GameController.Instance.Blocks[Row, Coll-1];
                    if(_isFacingRight) {
                        ChangeFacing();
                    }
                }
                else {
                    RandomDirect();
                }
            }
            else if(_direct == Directs.Right) {
                if(GameController.Instance.Blocks[Row,Coll+1].CheckCanMoveToThisCell()) {
                    _target = GameController.Instance.Blocks[Row, Coll+1]; 
                    if(!_isFacingRight) {
                        ChangeFacing();
                    }
                }
                else {
                    RandomDirect();
                }
            }
            // Runs on every arrival; ChangeAnimation itself skips work when the direction is
            // unchanged.
            ChangeAnimation();
        }
    }

    protected void SetDefault() {
        IsLive = true;
        // Integer Range(1, 5) yields 1 to 4, so the start direction is never None.
        _direct = (Directs)Random.Range(1, 5);
        // Resetting to None makes the ChangeAnimation call below always apply a skin.
        _oldDirect = Directs.None;
        _directs = new int[4];
        ChangeAnimation();
        _isFacingRight = true;
        transform.ToFacingRight();
        // Snaps to the block at the current Row and Coll, so the first Move sees the monster as
        // already arrived and chooses a next cell.
        _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
        transform.position = _target.transform.position;
    }

    /// <summary>
    /// Left and Right share the Side skin; horizontal mirroring comes from ChangeFacing flipping
    /// the transform, not from the skeleton.
    /// </summary>
    protected void ChangeAnimation() {
        if(_direct == _oldDirect) {
            return;
        }
        _oldDirect = _direct;
        switch(_direct) {
            case Directs.None:
                Ske.skeleton.SetSkin("Front");
                Ske.skeleton.SetSlotsToSetupPose();
                Ske.AnimationState.SetAnimation(0, "animation", true);
                break;
            case Directs.Up:
                Ske.skeleton.SetSkin("Back");
                Ske.skeleton.SetSlotsToSetupPose();
                Ske.AnimationState.SetAnimation(0, "animation", true);
                break;
            case Directs.Down:
                Ske.skeleton.SetSkin("Front");
                Ske.skeleton.SetSlotsToSetupPose();
                Ske.AnimationState.SetAnimation(0, "animation", true);
                break;
            case Directs.Left:
                Ske.skeleton.SetSkin("Side");
                Ske.skeleton.SetSlotsToSetupPose();
                Ske.AnimationState.SetAnimation(0, "animation", true);
                Ske.initialFlipX = false;
                break;
            case Directs.Right:
                Ske.skeleton.SetSkin("Side");
                Ske.skeleton.SetSlotsToSetupPose();
                Ske.AnimationState.SetAnimation(0, "animation", true);
                Ske.initialFlipX = false;
                break;
            default:
                break;
        }
    }

    protected void ChangeFacing() {
        _isFacingRight = !_isFacingRight;
        if(_isFacingRight) {
            transform.ToFacingRight();
        }
        else {
            transform.ToFacingLeft();
        }
    }

    /// <summary>
    /// True when either cell perpendicular to the current heading is walkable, e.g. heading Left it
    /// checks the cells above and below.
    /// </summary>
    protected bool CheckCanDirect() {
        if(_direct == Directs.Left || _direct == Directs.Right) {
            return MapController.Instance.GetBlockByRowColl(Row-1,Coll).CheckCanMoveToThisCell() || 
                MapController.Instance.GetBlockByRowColl(Row+1,Coll).CheckCanMoveToThisCell();
        }
        else {
            return MapController.Instance.GetBlockByRowColl(Row,Coll-1).CheckCanMoveToThisCell() || 
                MapController.Instance.GetBlockByRowColl(Row, Coll + 1).CheckCanMoveToThisCell();
        }
    }

    private void RandomDirect() {
        // The loop below ends because CheckAllDirect returning true guarantees at least one slot
        // holds 1.
        if(CheckAllDirect()) {
            int index;
            do {
                index = Random.Range(0, 4);
            } while(_directs[index] == 0);
            _direct = (Directs)(index + 1);
            Move();
        }
    }

    /// <summary>
    /// Rewrites all four slots on each call, so flags from an earlier cell never carry over.
    /// </summary>
    protected bool CheckAllDirect() {
        bool isCheck = false;
        if(MapController.Instance.GetBlockByRowColl(Row - 1, Coll).CheckCanMoveToThisCell()) {
            isCheck = true;
            _directs[0] = 1;
        }
        else {
            _directs[0] = 0;
        }
        if(MapController.Instance.GetBlockByRowColl(Row + 1, Coll).CheckCanMoveToThisCell()) {
            isCheck = true;
            _directs[1] = 1;
        }
        else {
            _directs[1] = 0;
        }
        if(MapController.Instance.GetBlockByRowColl(Row, Coll-1).CheckCanMoveToThisCell()) {
            isCheck = true;
            _directs[2] = 1;
        }
        else {
            _directs[2] = 0;
        }
        if(MapController.Instance.GetBlockByRowColl(Row, Coll+1).CheckCanMoveToThisCell()) {
            isCheck = true;
            _directs[3] = 1;
        }
        else
            _directs[3] = 0;
        return isCheck;
    }

    public void KillMonster() {
        // Clearing IsLive makes Update return at once, freezing the monster while it blinks.
        IsLive = false;
        StartCoroutine("MonsterDie");
    }

    IEnumerator MonsterDie() {
        float time = 0.0f;
        bool isAlpha = false;
        // Toggles transparency every 0.05 s, about seven times until time passes 0.3, then
        // recycles the object.
        while(time <= 0.3f) {
            // Alternates the first child's sprite between half-transparent and opaque white.
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = isAlpha ? new Color(1,1,1,0.5f) : Color.white;
            isAlpha = !isAlpha;
            yield return new WaitForSeconds(0.05f);
            time += 0.05f;
        }
        gameObject.Recycle();
    }
}

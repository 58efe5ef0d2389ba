/*
 * Moves the player one frame in a requested direction while the board is Playing, sliding around
 * corners. Start builds eight probes at the corners of a 0.58 square, two per direction, each with
 * a sideways direction to try. Move refreshes every probe, then keeps the requested direction,
 * swaps in a sideways one or cancels the move. It then sets facing and animation, translates the
 * transform and updates the player's cell.
 */
using System.Collections.Generic;

using UnityEngine;

public class BasicPlayerMove : MonoBehaviour {
    public PlayerScript Player;
    public MoveDirection CurrentDirection;
    public bool IsMoving;
    public float CurrentMoveSpeed;
    /// <summary>
    /// Filled by GenDrawRaycast in Start with exactly two probes per direction, which Move relies
    /// on.
    /// </summary>
    public List<DrawRaycast> Raycasts;

    #region Unity event method

    public virtual void Start() {
        GenDrawRaycast();
        Player = GetComponent<PlayerScript>();
    }

    public virtual void Update() {
    }

    #endregion

    #region Public methods

    public virtual bool Move(MoveDirection direction) {
        if(GameBoard.Instance.GetState() != BoardStates.Playing) {
            return false;
        }
        
        SoundController.Ins.PlayTiengBuocChan();
        IsMoving = true;
        var actualDirection = direction;
        CurrentDirection = direction;
        //check raycast
        foreach(var dr in Raycasts) {
            // All probes refresh their Hit state before any is read below.
            dr.CheckCollision();
        }
        //smooth move
        if(Raycasts != null) {
            // Size 2 matches the two probes made per direction; the first found is the one added
            // first by GenDrawRaycast.
            var directRaycasts = new DrawRaycast[2];
            var numRaycast = 0;
            bool isCheck = false;

            foreach(var dr in Raycasts) {
                if(dr.Direction == actualDirection) {
                    directRaycasts[numRaycast] = dr;
                    numRaycast++;
                    isCheck = true;
                }
            }
            if(isCheck) {
                //if first raycast is free, second is hit predict direction is first raycast predict direction
                if(!directRaycasts[0].Hit && directRaycasts[1].Hit) {
                    actualDirection = directRaycasts[0].DirectionPredict;
                }
                //if second raycast is free, first is hit predict direction is second raycast predict direction
                if(!directRaycasts[1].Hit && directRaycasts[0].Hit) {
                    actualDirection = directRaycasts[1].DirectionPredict;
                }
                //if both raycast are hit, ignore move
                if(directRaycasts[0].Hit && directRaycasts[1].Hit) {
                    IsMoving = false;
                }
            }
        }
        if(IsMoving) {
            CurrentDirection = actualDirection;
            if(CurrentDirection == MoveDirection.Left) {
                // A negative x scale mirrors the skeleton for Left; Up and Down keep whatever
                // mirroring was last set.
                Player.PlayerSke.transform.localScale = new Vector3(-0.25f, 0.25f, 1);
                Player.ShowAnimSide();
            }
            if(CurrentDirection == MoveDirection.Right) {
                Player.PlayerSke.transform.localScale = new Vector3(0.25f, 0.25f, 1);
                Player.ShowAnimSide();
            }
            if(CurrentDirection == MoveDirection.Up) {
                Player.ShowAnimUp();
            }
            if(CurrentDirection == MoveDirection.Down) {
                Player.ShowAnimDown();
            }
            // The animator state is named by the direction's integer value.
            Player.PlayerAni.Play(((int)CurrentDirection).ToString());
            // Speed in units per second is Speed + NumSpeed × 0.2, e.g. Speed 2 and NumSpeed 3
            // give 2.6, scaled by smoothDeltaTime.
            transform.Translate(GetDirectionVector(actualDirection) * (GameController.Instance.Speed + GameController.Instance.NumSpeed*0.2f) * Time.smoothDeltaTime);
            Player.CallRowColl();
        }
        // Sorting by y runs even when the move was cancelled.
        transform.OrderByY();
        return IsMoving;
    }

    #endregion

    #region Private methods

    private Vector3 GetDirectionVector(MoveDirection direction) {
        switch(direction) {
            case MoveDirection.Up:
                return Vector2.up;
            case MoveDirection.Down:
                return Vector2.down;
            case MoveDirection.Left:
                return Vector2.left;
            case MoveDirection.Right:
                return Vector2.right;
            default:
                return Vector2.zero;
        }
    }
    private void GenDrawRaycast() {
        // Half of 0.58, so each probe sits 0.29 units from the centre on both axes.
        var offset = new Vector2(0.58f, 0.58f) / 2;
        GenDrawRaycast(new Vector2(offset.x, offset.y), MoveDirection.Up, MoveDirection.Right);
        GenDrawRaycast(new Vector2(offset.x, offset.y), MoveDirection.Right, MoveDirection.Up);
        GenDrawRaycast(new Vector2(-offset.x, offset.y), MoveDirection.Up, MoveDirection.Left);
        GenDrawRaycast(new Vector2(-offset.x, offset.y), MoveDirection.Left, MoveDirection.Up);
        GenDrawRaycast(new Vector2(offset.x, -offset.y), MoveDirection.Down, MoveDirection.Right);
        GenDrawRaycast(new Vector2(offset.x, -offset.y), MoveDirection.Right, MoveDirection.Down);
        GenDrawRaycast(new Vector2(-offset.x, -offset.y), MoveDirection.Left, MoveDirection.Down);
        GenDrawRaycast(new Vector2(-offset.x, -offset.y), MoveDirection.Down, MoveDirection.Left);
    }
    /// <summary>
    /// Creates a child object named after both directions and registers the probe with this mover.
    /// </summary>
    private void GenDrawRaycast(Vector2 position, MoveDirection direction, MoveDirection directionPredict) {
        var raycastObj = new GameObject("Raycast" + direction + directionPredict);
        var dr = raycastObj.AddComponent<DrawRaycast>();
        dr.transform.SetParent(transform);
        dr.transform.localPosition = position * 1.000001f;

        dr.Direction = direction;
        dr.DirectionPredict = directionPredict;
        dr.Actor = this;
        Raycasts.Add(dr);
    }

    #endregion
}

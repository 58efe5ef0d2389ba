/*
 * Casts a 0.05-unit ray in one configured direction and acts only while the actor's current
 * direction matches it. CheckCollision sets Hit, and for bricks and stones it snaps the actor
 * flush against the block. FixedUpdate draws the ray red after a hit and blue otherwise.
 */
using UnityEngine;

public class DrawRaycast : MonoBehaviour {


    [Header("Direction")]
    public MoveDirection Direction;

    public MoveDirection DirectionPredict;

    private float _distance = .05f;
    [Header("UI")]

    public bool Hit;

    public RaycastHit2D HitObj;

    public BasicPlayerMove Actor;
    void Start () {
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (Actor.CurrentDirection == Direction)
        {
            Debug.DrawLine(transform.position, (transform.position + GetDirectionVector(Direction) * _distance), Hit ? Color.red : Color.blue);
        }
    }

    public void CheckCollision()
    {
        // When the actor faces another way, Hit keeps its previous value instead of being cleared.
        if(Actor.CurrentDirection != Direction)
        {
            return;
        }
        Hit = false;
        var hit = Physics2D.RaycastAll(transform.position, GetDirectionVector(Direction), _distance);

        foreach (var h in hit)
        {
            
            // The first brick, stone or blocking bomb in the returned order ends the scan.
            if (h.collider.tag == "Brick" || h.collider.tag == "Stone")
            {
                Hit = true;
                CorrectPosition(h);
                return;
            }else if(h.collider.tag == "Bomb")
            {
                //如果炸弹在当前的位置，玩家的Bomb无效 
                //玩家在炸弹之外，判断为碰撞
                if (!GameController.Instance.Blocks[GameController.Instance.Player.Row, GameController.Instance.Player.Coll].IsBom)
                {
                    // A bomb blocks only when the player's own cell holds no bomb, so a player
                    // standing on a bomb can still walk off it.
                    Hit = true;
                    return;
                }
            }
        }
        
    }
    
    /// <summary>
    /// 碰撞后要修正玩家的位置
    /// </summary>
    /// <param name="hit"></param>
    private void CorrectPosition(RaycastHit2D hit)
    {
        
        // Places the actor one BLOCK_SIZE back from the hit collider's centre along the movement
        // axis and keeps the other axis. Moving right into a brick at x 3 with BLOCK_SIZE 0.5
        // gives x 2.5.
        if (Direction == MoveDirection.Up || Direction == MoveDirection.Down)
        {
            Actor.transform.position = new Vector3(
                Actor.transform.position.x,
                (hit.collider.transform.position - GetDirectionVector(Direction) * MapController.BLOCK_SIZE).y
              );
        }else if (Direction == MoveDirection.Left || Direction == MoveDirection.Right)
        {
            Actor.transform.position = new Vector3(

                (hit.collider.transform.position - GetDirectionVector(Direction) * MapController.BLOCK_SIZE).x,
                Actor.transform.position.y
              );
        }

    }

    private Vector3 GetDirectionVector(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Up:
                return Vector3.up;
            case MoveDirection.Down:
                return Vector3.down;
            case MoveDirection.Left:
                return Vector3.left;
            case MoveDirection.Right:
                return Vector3.right;
        }

        // Any other MoveDirection value gives a zero-length ray.
        return Vector3.zero;
    }



}

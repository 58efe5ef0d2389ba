/*
 * Turns joystick input into grid moves for the player and keeps a direction arrow in step. The
 * stick angle picks one of four sectors, and that sector's direction is tried first. If the move
 * fails and the angle lies within 25 degrees of a sector edge, the neighbouring direction is tried
 * instead. Releasing the stick idles the player and ends the arrow, but only while the board is in
 * play.
 */
using UnityEngine;

public class PlayerController : BasicPlayerMove
{
    public ArrowControl ArrowControl;
    float angle;
    
    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {	
        base.Update();
    }

    /// <summary>
    /// Inclusive at both ends, so a boundary angle such as exactly 45 goes to the first sector
    /// tested in JoytickMove.
    /// </summary>
    bool BetweenValue(float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    // This function will be called anytime the JoyTick is being moved
	public void JoytickMove(JoytickControl joystick)
	{
        // Atan2 gives -180 to 180 degrees, with 0 pointing right and 90 pointing up.
        angle = Mathf.Atan2(joystick.Delta.y, joystick.Delta.x) * Mathf.Rad2Deg;
        // Dead zone: a small deflection still updates angle, but it neither moves the player nor
        // turns the arrow.
        if (joystick.Delta.magnitude < 0.1f)
        {
            return;
        }
       
        // E.g. angle 30 tries Right first; if that fails, 30 lies in 20 to 45, so Up is tried.
        if (BetweenValue(angle, -45, 45))
        {
            if (!Move(MoveDirection.Right))
            {
                if(BetweenValue(angle, -45, -20))
                {
                    Move(MoveDirection.Down);
                } else if (BetweenValue(angle, 20, 45))
                {
                    Move(MoveDirection.Up);
                }
            }
        } else if (BetweenValue(angle,45, 135))
        {
            if (!Move(MoveDirection.Up))
            {
                if (BetweenValue(angle, 45, 70))
                {
                    Move(MoveDirection.Right);
                } else if (BetweenValue(angle, 110, 135))
                {
                    Move(MoveDirection.Left);
                }
            }
        } else if (BetweenValue(angle,135, 180) )
        {
            // Near straight left, this sector falls back only upward, and the mirrored sector
            // below falls back only downward.
            if (!Move(MoveDirection.Left))
            {
                if (BetweenValue(angle, 135, 160))
                {
                    Move(MoveDirection.Up);
                }
            }
        } else if (BetweenValue(angle, -180, -135) )
        {
            if (!Move(MoveDirection.Left))
            {
                if (BetweenValue(angle, -160, -135))
                {
                    Move(MoveDirection.Down);
                }
            }
        } else if (BetweenValue(angle, -135, -45) )
        {
            // Only this sector records CurrentDirection before moving.
            CurrentDirection = MoveDirection.Down;
            if (!Move(MoveDirection.Down))
            {
                if (BetweenValue(angle, -135, -110))
                {
                    Move(MoveDirection.Left);
                } else if (BetweenValue(angle, -70, -45))
                {
                    Move(MoveDirection.Right);
                }
            }
        } 
        this.ArrowControl.MoveArrow(angle);
    }


    public void JoyTickStartMove(JoytickControl joystick)
    {
        angle = Mathf.Atan2(joystick.Delta.y, joystick.Delta.x) * Mathf.Rad2Deg;

        this.ArrowControl.StartMoveArrow(angle);
    }    
     

    // This function will be called anytime the JoyTick is being released / return to default state
	public void	JoytickMoveEnd()
	{
        if (GameBoard.Instance.GetState() != BoardStates.Playing)
        {
            return;
        }

        Player.ShowAnimIdle();
        this.ArrowControl.EndMove();
    }


}

/// <summary>
/// Four move directions with default values: Up 0, Down 1, Left 2, Right 3.
/// </summary>
public enum MoveDirection
{
    Up,
    Down,
    Left,
    Right
}

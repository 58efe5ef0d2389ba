/// <summary>
/// Up to Right are 1 to 4, matching BasicMonter's _directs slots plus one.
/// </summary>
public enum Directs
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4
}

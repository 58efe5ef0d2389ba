/// <summary>
/// The board's states: none, playing, paused, complete, game over and shop.
/// </summary>
public enum BoardStates
{
    None,
    Playing,
    Pause,
    Complete,
    Gameover,
    Shop
}

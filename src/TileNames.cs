/// <summary>
/// Tile names with one value, None; Level's tile buttons use strings instead.
/// </summary>
public enum TileNames
{
    None
}

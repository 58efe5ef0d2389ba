/// <summary>
/// Shop upgrades; GamePlay1 builds one PowerScript row for each value.
/// </summary>
public enum PowerTypes
{
    BombSize,
    Speed,
    Time,
    NumBom
}

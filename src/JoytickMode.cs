/// <summary>
/// 0 to 3, in the order of ButtonChooseJoytick's children.
/// </summary>
public enum JoytickMode
{
    Static,
    Dynamic1,
    Dynamic2,
    Dynamic3
}

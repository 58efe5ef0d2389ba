/// <summary>
/// Single-use items; GamePlay1 names NhinXuyen "XRay" and DongBang "Freeze".
/// </summary>
public enum SingleUseTypes
{
    NhinXuyen,
    DongBang
}

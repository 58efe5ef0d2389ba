/// <summary>
/// An audio effect type with one value, None.
/// </summary>
public enum AudioEffectTypes
{
    None
}

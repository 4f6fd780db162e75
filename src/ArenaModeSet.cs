/// <summary>
/// The arena battle modes.
/// </summary>
public enum ArenaModeSet
{
}

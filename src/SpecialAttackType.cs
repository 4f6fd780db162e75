/// <summary>
/// The special attacks of a house; no file names one.
/// </summary>
public enum SpecialAttackType
{
}

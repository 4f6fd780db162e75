/// <summary>
/// What a rune list shows.
/// </summary>
public enum RuneFilterType { runeForInit }

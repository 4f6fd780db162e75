/// <summary>
/// The apiary (house type 13), where villagers heal.
/// </summary>
public class Apiary : SLGhouse
{
}

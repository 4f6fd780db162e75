/// <summary>
/// The farmhouse (house type 11).
/// </summary>
public class Farmhouse : SLGhouse
{
}

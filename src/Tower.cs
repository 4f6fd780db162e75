/// <summary>
/// A defence tower (house types 1 to 4).
/// </summary>
public class Tower : SLGhouse
{
}

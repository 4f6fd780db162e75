/// <summary>
/// The barrack (house type 10), home of the soldiers.
/// </summary>
public class Barrack : SLGhouse
{
}

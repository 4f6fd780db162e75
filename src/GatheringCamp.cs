/// <summary>
/// The gathering camp (house type 12).
/// </summary>
public class GatheringCamp : SLGhouse
{
}

/// <summary>
/// The player's soldiers; here, whether they have been called back.
/// </summary>
public class PVPSoldierCreateManager
{
	public bool inRetreatType = false;
}

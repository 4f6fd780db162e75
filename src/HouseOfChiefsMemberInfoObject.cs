/// <summary>
/// The player's membership of the house of chiefs.
/// </summary>
public class HouseOfChiefsMemberInfoObject
{
	public bool isReceived;
}

/// <summary>
/// The totem coins taken from one building in a battle; sent as { houseId, coin }.
/// </summary>
public class PvPHouseCoinInfoObject
{
	public int houseId;
	public int coin;
}

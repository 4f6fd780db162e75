/// <summary>
/// A house of the tribe under attack, from the enemy tribe's data.
/// </summary>
public class PVPHouse : PVPActor
{
	public HouseDynamicInfoObject houseInfo;

	public PVPHouse(HouseDynamicInfoObject houseInfo)
	{
		this.houseInfo = houseInfo;
	}
}

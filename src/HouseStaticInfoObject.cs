using LitJson;

/// <summary>
/// What a building of one type costs at one level.
/// </summary>
public class HouseStaticInfoObject
{
	public int requiredWood;
	public int requiredStone;

	public HouseStaticInfoObject(JsonData json)
	{
		requiredWood = JsonToValue.Int(json, "requiredWood", 0);
		requiredStone = JsonToValue.Int(json, "requiredStone", 0);
	}
}

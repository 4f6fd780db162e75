using LitJson;

/// <summary>
/// A production's setting: the tribe level that unlocks it and its coin cost.
/// </summary>
public class ProduceSetting
{
	public int tribalLv;
	public int coinCost;

	public ProduceSetting(JsonData json)
	{
		tribalLv = JsonToValue.Int(json, "tribalLv", 0);
		coinCost = JsonToValue.Int(json, "coinCost", 0);
	}
}

using LitJson;

/// <summary>
/// How many dino pens and houses a tribe level allows.
/// </summary>
public class BuildLimitInfoObject
{
	public int dinoZoo;
	public int house;

	public BuildLimitInfoObject(JsonData json)
	{
		dinoZoo = JsonToValue.Int(json, "dinoZoo", 0);
		house = JsonToValue.Int(json, "house", 0);
	}
}

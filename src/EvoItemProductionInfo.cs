using LitJson;

/// <summary>
/// The production of one evolution item: which item, how many are being made and since when.
/// </summary>
public class EvoItemProductionInfo
{
	public int id;
	public int amount;
	public long startTime;

	public EvoItemProductionInfo(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		amount = JsonToValue.Int(json, "amount", 0);
		startTime = JsonToValue.Long(json, "startTime", 0);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["amount"] = amount;
		json["startTime"] = startTime;
		return json;
	}
}

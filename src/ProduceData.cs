using LitJson;

/// <summary>
/// A production under way in a production area, and the villager doing it.
/// </summary>
public class ProduceData
{
	public int produceId;
	public int peopleID;
	public long startTime;

	public ProduceData(JsonData json)
	{
		produceId = JsonToValue.Int(json, "produceId", -1);
		peopleID = JsonToValue.Int(json, "peopleId", -1);
		startTime = JsonToValue.Long(json, "startTime", 0);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["produceId"] = produceId;
		json["peopleId"] = peopleID;
		json["startTime"] = startTime;
		return json;
	}
}

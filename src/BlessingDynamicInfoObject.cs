using LitJson;

/// <summary>
/// A blessing on the tribe: which one (an id of the blessing settings) and until when.
/// </summary>
public class BlessingDynamicInfoObject
{
	public int id;
	public long endTime;

	public BlessingDynamicInfoObject(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		endTime = JsonToValue.Long(json, "endTime", 0);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["endTime"] = endTime;
		return json;
	}
}

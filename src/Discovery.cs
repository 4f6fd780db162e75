using LitJson;

/// <summary>
/// A discovery the tribe has made.
/// </summary>
public class Discovery
{
	public int id;

	public Discovery(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		return json;
	}
}

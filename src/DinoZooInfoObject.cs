using LitJson;

/// <summary>
/// A dino zoo of the tribe.
/// </summary>
public class DinoZooInfoObject
{
	public int id;

	public DinoZooInfoObject(JsonData json)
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

using LitJson;

/// <summary>
/// A dino zoo of the tribe.
/// </summary>
public class DinoZooInfoObject
{
	public int id;
	public int dinoId;

	public DinoZooInfoObject(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		dinoId = JsonToValue.Int(json, "dinoId", -1);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["dinoId"] = dinoId;
		return json;
	}
}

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
}

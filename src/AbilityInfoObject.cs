using LitJson;

/// <summary>
/// A special ability (from the settings); its text is under "abilities", id, "desc".
/// </summary>
public class AbilityInfoObject
{
	public int id;

	public AbilityInfoObject(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
	}
}

using LitJson;

/// <summary>
/// The summary of a guild (band); id -1 means none.
/// </summary>
public class GuildSummaryInfoObject
{
	public int id = -1;
	public string initials = string.Empty;

	public GuildSummaryInfoObject()
	{
	}

	public GuildSummaryInfoObject(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		initials = JsonToValue.String(json, "initials", string.Empty);
	}
}

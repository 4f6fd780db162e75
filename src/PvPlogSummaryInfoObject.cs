using LitJson;

/// <summary>
/// A past raid or ranked battle: who attacked whom and how it ended.
/// </summary>
public class PvPlogSummaryInfoObject
{
	public long id;
	public long attackerID;
	public long defenderID;
	public int result;
	public long time;

	public PvPlogSummaryInfoObject(JsonData json)
	{
		id = JsonToValue.Long(json, "id", -1);
		attackerID = JsonToValue.Long(json, "attackerId", -1);
		defenderID = JsonToValue.Long(json, "defenderId", -1);
		result = JsonToValue.Int(json, "result", 0);
		time = JsonToValue.Long(json, "time", 0);
	}
}

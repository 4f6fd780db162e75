using LitJson;

/// <summary>
/// A past arena (dino against dino) battle.
/// </summary>
public class DvDlogSummaryInfoObject : PvPlogSummaryInfoObject
{
	public DvDlogSummaryInfoObject(JsonData json) : base(json)
	{
	}
}

using LitJson;

/// <summary>
/// The bonus of wearing a number of soul bones of one family (from the settings).
/// </summary>
public class SoulBoneBonusStaticInfo
{
	public SoulBoneName name;
	public int count;
	public SoulBoneStaitcInfo effectInfo;

	public SoulBoneBonusStaticInfo(JsonData json)
	{
		name = (SoulBoneName)JsonToValue.Int(json, "classId", 0);
		count = JsonToValue.Int(json, "count", 0);
		effectInfo = new SoulBoneStaitcInfo(json["effect"]);
	}
}

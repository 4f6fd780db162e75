using LitJson;

/// <summary>
/// The value an effect type has at one level and star of a soul bone (from the settings).
/// </summary>
public class SoulBoneStaitcInfo
{
	public SoulBoneType type;
	public int level;
	public int star;
	public float parameter;

	public SoulBoneStaitcInfo(JsonData json)
	{
		type = (SoulBoneType)JsonToValue.Int(json, "type", 0);
		level = JsonToValue.Int(json, "level", 0);
		star = JsonToValue.Int(json, "star", 0);
		parameter = JsonToValue.Float(json, "parameter", 0);
	}
}

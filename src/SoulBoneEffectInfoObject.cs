using LitJson;

/// <summary>
/// One effect of a soul bone: its type and value (a fraction for the percent types).
/// </summary>
public class SoulBoneEffectInfoObject
{
	public SoulBoneType type;
	public float value;

	public SoulBoneEffectInfoObject(JsonData json)
	{
		type = (SoulBoneType)JsonToValue.Int(json, "type", 0);
		value = JsonToValue.Float(json, "value", 0);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["type"] = (int)type;
		json["value"] = (double)value;
		return json;
	}
}

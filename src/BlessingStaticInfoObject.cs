using LitJson;

/// <summary>
/// One blessing of the settings: its effect and the effect's parameters.
/// </summary>
public class BlessingStaticInfoObject
{
	public int id;
	public DatabaseManager.BlessingEffect type;
	public float[] parameter;

	public BlessingStaticInfoObject(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		type = (DatabaseManager.BlessingEffect)JsonToValue.Int(json, "type", 0);
		parameter = new float[json.Contains("parameter") ? json["parameter"].Count : 0];
		for (int i = 0; i < parameter.Length; i++) {
			JsonData value = json["parameter"][i];
			parameter[i] = value.IsDouble ? (float)(double)value : (int)value;
		}
	}
}

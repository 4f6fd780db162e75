using LitJson;

/// <summary>
/// How often one kind of Facebook share has been done (type 2: the account is linked).
/// </summary>
public class FBShareInfoObject
{
	public int type;
	public int amount;

	public FBShareInfoObject(JsonData json)
	{
		type = JsonToValue.Int(json, "type", -1);
		amount = JsonToValue.Int(json, "amount", 0);
	}
}

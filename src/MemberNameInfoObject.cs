using LitJson;

/// <summary>
/// How a member's name is shown.
/// </summary>
public class MemberNameInfoObject
{
	public string name = string.Empty;
	public bool isKing;

	public MemberNameInfoObject()
	{
	}

	public MemberNameInfoObject(JsonData json)
	{
		name = JsonToValue.String(json, "name", string.Empty);
		isKing = JsonToValue.Bool(json, "isKing", false);
	}
}

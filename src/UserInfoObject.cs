/*
 * Fills the player's record from one JSON object in the constructor.
 */
using LitJson;

/// <summary>
/// The logged-in player as login returns it.
/// </summary>
public class UserInfoObject
{
	public int showId;
	public string name;
	public int country;
	public MemberNameInfoObject nameInfo;

	public UserInfoObject(JsonData json)
	{
		showId = JsonToValue.Int(json, "showId", -1);
		name = JsonToValue.String(json, "name", string.Empty);
		country = JsonToValue.Int(json, "country", 0);
		// nameInfo is never null: without a memberNameInfo key it gets a parameterless
		// MemberNameInfoObject.
		nameInfo = json.Contains("memberNameInfo") ? new MemberNameInfoObject(json["memberNameInfo"]) : new MemberNameInfoObject();
	}
}

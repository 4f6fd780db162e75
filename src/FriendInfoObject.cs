using LitJson;

/// <summary>
/// A friend (or a player shown like one): ids, name and Facebook link.
/// </summary>
public class FriendInfoObject
{
	public int memberId;
	public int showId;
	public string name;
	public string fbId;
	public bool isFbFriend;
	public string fbImageURL;
	public long lastSendCloverTime;
	public long lastAskCloverTime;

	public FriendInfoObject(JsonData json)
	{
		memberId = JsonToValue.Int(json, "memberId", -1);
		showId = JsonToValue.Int(json, "showId", -1);
		name = JsonToValue.String(json, "name", string.Empty);
		fbId = JsonToValue.String(json, "fbId", string.Empty);
		isFbFriend = JsonToValue.Bool(json, "fbFriend", false);
		fbImageURL = JsonToValue.String(json, "img", string.Empty);
		lastSendCloverTime = JsonToValue.Long(json, "lastSendCloverTime", 0);
		lastAskCloverTime = JsonToValue.Long(json, "lastAskCloverTime", 0);
	}

	// 자기 자신을 친구처럼 보여줄 때
	public FriendInfoObject(UserInfoObject user)
	{
		memberId = -1;
		showId = user.showId;
		name = user.name;
		fbId = string.Empty;
		fbImageURL = string.Empty;
	}
}

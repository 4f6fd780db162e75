using LitJson;

/// <summary>
/// A row of a leaderboard: the standings point and who holds it.
/// </summary>
public class RankingInfoObjectBase
{
	public int standingsPoint;
	public FriendInfoObject memberInfo;

	public RankingInfoObjectBase()
	{
	}

	public RankingInfoObjectBase(int standingsPoint, FriendInfoObject memberInfo)
	{
		this.standingsPoint = standingsPoint;
		this.memberInfo = memberInfo;
	}

	public virtual void fillinData(JsonData json)
	{
		standingsPoint = JsonToValue.Int(json, "standingsPoint", 0);
		memberInfo = new FriendInfoObject(json.Contains("memberInfo") ? json["memberInfo"] : new JsonData());
	}

	// 화면에 보여줄 점수
	public virtual Pair<string, string> scores()
	{
		return new Pair<string, string>(standingsPoint.ToString(), string.Empty);
	}
}

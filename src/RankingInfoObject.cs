/*
 * A nation war leaderboard row that adds a rank to the base row, built either from given values or
 * from JSON.
 */
using LitJson;

/// <summary>
/// A row of the nation war leaderboard.
/// </summary>
public class RankingInfoObject : RankingInfoObjectBase
{
	public int rank;

	public RankingInfoObject(int standingsPoint, int rank, FriendInfoObject memberInfo) : base(standingsPoint, memberInfo)
	{
		this.rank = rank;
	}

	public RankingInfoObject(JsonData json)
	{
		fillinData(json);
	}

	public override void fillinData(JsonData json)
	{
		base.fillinData(json);
		// A missing rank reads as -1.
		rank = JsonToValue.Int(json, "rank", -1);
	}
}

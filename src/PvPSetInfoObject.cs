using System.Collections.Generic;
using LitJson;

/// <summary>
/// A battle set up by the server: the opponent, the mode, and what winning or losing gives.
/// </summary>
public class PvPSetInfoObject
{
	public long id;
	public PvPuiManager.PvpModeSet pvpMode;
	public long memberId;
	public string memberName = string.Empty;
	public string fbId = string.Empty;
	public bool isFbFriend;
	public string img = string.Empty;
	public string memberCountryName = string.Empty;
	public int winStandingsPoint;
	public int loseStandingsPoint;
	public int winCoin;
	public int loseCoin;
	public List<ItemInfoObject> winRewards = new List<ItemInfoObject>();
	public List<ItemInfoObject> loseRewards = new List<ItemInfoObject>();
	public List<ItemInfoObject> extraWinRewards = new List<ItemInfoObject>();

	public PvPSetInfoObject()
	{
	}

	public PvPSetInfoObject(JsonData json)
	{
		id = JsonToValue.Long(json, "id", -1);
		memberId = JsonToValue.Long(json, "memberId", -1);
		memberName = JsonToValue.String(json, "memberName", string.Empty);
		img = JsonToValue.String(json, "img", string.Empty);
		memberCountryName = JsonToValue.String(json, "memberCountryName", string.Empty);
		winStandingsPoint = JsonToValue.Int(json, "winStandingsPoint", 0);
		loseStandingsPoint = JsonToValue.Int(json, "loseStandingsPoint", 0);
		winCoin = JsonToValue.Int(json, "winCoin", 0);
		loseCoin = JsonToValue.Int(json, "loseCoin", 0);
	}

	// 랭크전을 여는 파일은 없음
	public bool isRankMode()
	{
		return pvpMode == PvPuiManager.PvpModeSet.rank;
	}

	/// <summary>
	/// The coins at stake become the reward lists: winCoin on a win, loseCoin on a loss.
	/// </summary>
	public static void fillinRewards(PvPSetInfoObject set)
	{
		set.winRewards = new List<ItemInfoObject>();
		set.loseRewards = new List<ItemInfoObject>();
		set.extraWinRewards = new List<ItemInfoObject>();
		if (set.winCoin > 0)
			set.winRewards.Add(new ItemInfoObject((int)DatabaseManager.ItemType.coin, set.winCoin, 1f));
		if (set.loseCoin > 0)
			set.loseRewards.Add(new ItemInfoObject((int)DatabaseManager.ItemType.coin, set.loseCoin, 1f));
	}
}

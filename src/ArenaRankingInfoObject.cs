/*
 * Arena ranking entry that adds an arena rank to RankingInfoObjectBase and reports that rank as
 * its score text.
 */
using UnityEngine;
using LitJson;


[System.Serializable]
public class ArenaRankingInfoObject : RankingInfoObjectBase
{
	public int arenaRank;
	
	public ArenaRankingInfoObject()
	{
		
	}
	
	public ArenaRankingInfoObject(int standingsPoint, int arenaRank, FriendInfoObject memberInfo) : base(standingsPoint, memberInfo)
	{
		this.arenaRank = arenaRank;
	}
	
	
	public ArenaRankingInfoObject(JsonData json)
	{
		fillinData(json);	
	}
	
	public override void fillinData (JsonData json)
	{
		// Base fields are filled first, then arenaRank with -1 as its default argument.
		base.fillinData(json);
		
		arenaRank = JsonToValue.Int (json, "arenaRank", -1);

	}
	
	
	public override Pair <string, string> scores()
	{
		// Only the first string carries a value; the second is always empty.
		return new Pair <string, string>(arenaRank.ToString(), string.Empty);
	}
	
	
	
}

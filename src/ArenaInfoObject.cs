/*
 * Builds arena data from parsed JSON: ArenaMemberInfoObject describes one member, and
 * ArenaSetInfoObject wraps such a member with attack and defence rank and experience values plus
 * four reward lists. Each JSON constructor builds its nested objects first, reads every scalar
 * with a per-field default, then hands everything to a private init that only assigns. When a
 * nested section's key is absent, a blank object or an empty list is put in its place instead of
 * indexing the JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ArenaMemberInfoObject
{
	public int memberId;
	public int showId;
	/// <summary>
	/// The initializer keeps the name object non-null for instances made with the parameterless
	/// constructor.
	/// </summary>
	public MemberNameInfoObject memberNameInfoObject = new MemberNameInfoObject();
	public int tribalLevel;
	public int arenaRank;
	public string countryName;
	public string bandName;
	public string bandShortName;
	public string fbName;
	public string img;
	public bool fbFriend;

	public ArenaMemberInfoObject () {}

	public ArenaMemberInfoObject (JsonData data) 
	{
		// The key is checked before indexing, so a member without "memberNameInfo" gets a blank
		// name object rather than null.
		JsonData memberNameJson = data.Keys.Contains("memberNameInfo") ? data["memberNameInfo"] : null;
		MemberNameInfoObject memberNameInfoObject = memberNameJson != null ? new MemberNameInfoObject(memberNameJson) : new MemberNameInfoObject();

		// Member numbers pass -1 as their default, strings pass an empty string, and fbFriend
		// passes false.
		init (JsonToValue.Int(data, "memberId", -1),
		      JsonToValue.Int(data, "showId", -1),
		      memberNameInfoObject,
		      JsonToValue.Int(data, "tribalLevel", -1),
		      JsonToValue.Int(data, "arenaRank", -1),
		      JsonToValue.String(data, "countryName", string.Empty), 
		      JsonToValue.String(data, "bandName", string.Empty),
		      JsonToValue.String(data, "bandShortName", string.Empty),
		      JsonToValue.String(data, "fbName", string.Empty),
		      JsonToValue.String(data, "img", string.Empty),
		      JsonToValue.Bool(data, "fbFriend", false));
	}

	private void init (int memberId, 
	                  int showId, 
	                  MemberNameInfoObject memberNameInfoObject, 
	                  int tribalLevel,
	                  int arenaRank,
	                  string countryName,
	                  string bandName,
	                  string bandShortName, 
	                  string fbName,
	                  string img,
	                  bool fbFriend)
	{
		this.memberId = memberId;
		this.showId = showId;
		this.memberNameInfoObject = memberNameInfoObject;
		this.tribalLevel = tribalLevel;
		this.arenaRank = arenaRank;
		this.countryName = countryName;
		this.bandName = bandName;
		this.bandShortName = bandShortName;
		this.fbName = fbName;
		this.img = img;
		this.fbFriend = fbFriend;
	}
}

[System.Serializable]
public class ArenaSetInfoObject
{
	/// <summary>
	/// This field has no initializer, so the parameterless constructor leaves it null, unlike the
	/// four reward lists.
	/// </summary>
	public ArenaMemberInfoObject memberInfo;
	/// <summary>
	/// No constructor in this class assigns arenaMode.
	/// </summary>
	public ArenaModeSet arenaMode;
	public int atkWinRank;
	public int atkLoseRank;
	public int atkWinExp;
	public int atkLoseExp;
	public int defWinRank;
	public int defLoseRank;
	public int defWinExp;
	public int defLoseExp;
	public List<ItemInfoObject> normalWinReward = new List<ItemInfoObject>();
	public List<ItemInfoObject> normalLoseReward = new List<ItemInfoObject>();
	public List<ItemInfoObject> plusWinReward = new List<ItemInfoObject>();
	public List<ItemInfoObject> plusLoseReward = new List<ItemInfoObject>();

	public ArenaSetInfoObject () {}

	public ArenaSetInfoObject (JsonData data)
	{
		JsonData memberInfoJson = data.Keys.Contains("memberInfo") ? data["memberInfo"] : null;
		ArenaMemberInfoObject memberInfo = memberInfoJson != null ? new ArenaMemberInfoObject(memberInfoJson) : new ArenaMemberInfoObject();

		// Unlike the member's fields, the rank and experience values here pass 0 as their default.
		// Each reward list is parsed only when its key is present; otherwise a fresh empty list is
		// used, so every list is non-null after this constructor.
		init (memberInfo,
		      JsonToValue.Int(data, "atkWinRank", 0),
		      JsonToValue.Int(data, "atkLoseRank", 0),
		      JsonToValue.Int(data, "atkWinExp", 0),
		      JsonToValue.Int(data, "atkLoseExp", 0),
		      JsonToValue.Int(data, "defWinRank", 0),
		      JsonToValue.Int(data, "defLoseRank", 0),
		      JsonToValue.Int(data, "defWinExp", 0),
		      JsonToValue.Int(data, "defLoseExp", 0),
		      data.Keys.Contains("normalWinReward") ? createRewardsList(data["normalWinReward"]) : new List<ItemInfoObject>(),
		      data.Keys.Contains("normalLoseReward") ? createRewardsList(data["normalLoseReward"]) : new List<ItemInfoObject>(),
		      data.Keys.Contains("plusWinReward") ? createRewardsList(data["plusWinReward"]) : new List<ItemInfoObject>(),
		      data.Keys.Contains("plusLoseReward") ? createRewardsList(data["plusLoseReward"]) : new List<ItemInfoObject>());
	}

	private void init (ArenaMemberInfoObject memberInfo,
	                   int atkWinRank,
	                   int atkLoseRank,
	                   int atkWinExp,
	                   int atkLoseExp,
	                   int defWinRank,
	                   int defLoseRank,
	                   int defWinExp,
	                   int defLoseExp,
	                   List<ItemInfoObject> normalWinReward,
					   List<ItemInfoObject> normalLoseReward,
	                   List<ItemInfoObject> plusWinReward,
	                   List<ItemInfoObject> plusLoseReward)
	{
		this.memberInfo = memberInfo;
		this.atkWinRank = atkWinRank;
		this.atkLoseRank = atkLoseRank;
		this.atkWinExp = atkWinExp;
		this.atkLoseExp = atkLoseExp;
		this.defWinRank = defWinRank;
		this.defLoseRank = defLoseRank;
		this.defWinExp = defWinExp;
		this.defLoseExp = defLoseExp;
		this.normalWinReward = normalWinReward;
		this.normalLoseReward = normalLoseReward;
		this.plusWinReward = plusWinReward;
		this.plusLoseReward = plusLoseReward;
	}

	/// <summary>
	/// Walks the JSON array by index and turns each entry into one item, keeping the array's order;
	/// for example [{"type":3,"amount":50}] gives a single item built as (3, 50, 1.0f).
	/// </summary>
	private List<ItemInfoObject> createRewardsList (JsonData rewadsData)
	{
		List<ItemInfoObject> rewardsList = new List<ItemInfoObject>();
		for (int i=0; i < rewadsData.Count; i++)
		{
			// The type and amount pass 0 as their defaults, and the third argument is always 1.0f
			// whatever the entry holds.
			rewardsList.Add(new ItemInfoObject(JsonToValue.Int(rewadsData[i], "type", 0),
			                                   JsonToValue.Int(rewadsData[i], "amount", 0), 
			                                   1.0f));
		}
		return rewardsList;
	}
}

using System.Collections.Generic;
using LitJson;

/// <summary>
/// A reward tier: the ranking points and standings it needs and the gifts it gives.
/// </summary>
public class RankRewardInfoObject
{
	public int rankingPoint;
	public int standings;
	public List<ItemInfoObject> gifts = new List<ItemInfoObject>();

	public RankRewardInfoObject(JsonData json)
	{
		rankingPoint = JsonToValue.Int(json, "rankingPoint", 0);
		standings = JsonToValue.Int(json, "standings", 0);
		if (json.Contains("gifts"))
			foreach (JsonData gift in json["gifts"])
				gifts.Add(new ItemInfoObject(gift));
	}
}

using System.Collections.Generic;
using LitJson;

/// <summary>
/// A mission's setting: the tribe level it needs, its construction stage of the chief's house
/// (groupSort, 0 for none) and its rewards.
/// </summary>
public class MissionStaticInfoObject
{
	public int condition;
	public int groupSort;
	public List<ItemInfoObject> rewards = new List<ItemInfoObject>();

	public MissionStaticInfoObject(JsonData json)
	{
		condition = JsonToValue.Int(json, "condition", 0);
		groupSort = JsonToValue.Int(json, "groupSort", 0);
		if (json.ContainsKey("rewards"))
			foreach (JsonData reward in json["rewards"])
				rewards.Add(new ItemInfoObject(reward));
	}
}

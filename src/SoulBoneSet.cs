using System.Collections.Generic;
using LitJson;

/// <summary>
/// A set of soul bones worn together, kept as the ids of bones in the backpack.
/// </summary>
public class SoulBoneSet
{
	public int id;
	public List<int> soulBoneIds;
	public List<SoulBoneInfoObject> soulBones = new List<SoulBoneInfoObject>();

	public SoulBoneSet(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		soulBoneIds = new List<int>(JsonToValue.IntArray(json, "soulBoneIds", new int[0]));
	}

	// 배낭에서 id로 뼈를 찾아 연결
	public void setSoulBoneInfos(List<SoulBoneInfoObject> backPack)
	{
		soulBones.Clear();
		foreach (int soulBoneId in soulBoneIds) {
			SoulBoneInfoObject soulBone = backPack.Find(x => x.soulBoneID == soulBoneId);
			if (soulBone != null)
				soulBones.Add(soulBone);
		}
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["soulBoneIds"] = JsonMapper.ToObject(JsonMapper.ToJson(soulBoneIds));
		return json;
	}
}

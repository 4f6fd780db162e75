/*
 * Holds one tribe dino as the server sends it, and turns it back into JSON under the same keys.
 * The constructor reads each field with a fallback value. ToObject writes the fields back under
 * the same JSON names, including dinoZooId and staticId, so a read followed by a write keeps the
 * values.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A dino of the tribe as the server keeps it.
/// </summary>
public class DinoDynamicInfoObject
{
	public int id;
	public int soulLevel;
	public int level;
	public int curSkin;
	public int dinoZooID;
	public int discoverId;
	public int staticDataID;
	public float stamina;
	public int zooType;
	public List<int> equipPeopleIds;
	public List<int> battleItems;

	public DinoDynamicInfoObject(JsonData json)
	{
		// The fallbacks passed here are -1 for id, dinoZooId and discoverId, 1 for level, and 0
		// for the rest.
		id = JsonToValue.Int(json, "id", -1);
		soulLevel = JsonToValue.Int(json, "soulLevel", 0);
		level = JsonToValue.Int(json, "level", 1);
		curSkin = JsonToValue.Int(json, "curSkin", 0);
		// DinoFilter counts a dino as in a zoo only when dinoZooID is above 0, and as undiscovered
		// when discoverId is below 0. So these -1 fallbacks mean outside any zoo and undiscovered.
		dinoZooID = JsonToValue.Int(json, "dinoZooId", -1);
		discoverId = JsonToValue.Int(json, "discoverId", -1);
		staticDataID = JsonToValue.Int(json, "staticId", 0);
		stamina = JsonToValue.Float(json, "stamina", 0);
		zooType = JsonToValue.Int(json, "zooType", 0);
		equipPeopleIds = new List<int>(JsonToValue.IntArray(json, "equipPeopleIds", new int[0]));
		battleItems = new List<int>(JsonToValue.IntArray(json, "battleItems", new int[0]));
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["soulLevel"] = soulLevel;
		json["level"] = level;
		json["curSkin"] = curSkin;
		json["dinoZooId"] = dinoZooID;
		json["discoverId"] = discoverId;
		json["staticId"] = staticDataID;
		json["stamina"] = (double)stamina;
		json["zooType"] = zooType;
		// The lists go through a JSON round trip so they are stored as JSON arrays.
		json["equipPeopleIds"] = JsonMapper.ToObject(JsonMapper.ToJson(equipPeopleIds));
		json["battleItems"] = JsonMapper.ToObject(JsonMapper.ToJson(battleItems));
		return json;
	}
}

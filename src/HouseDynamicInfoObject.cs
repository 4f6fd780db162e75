/*
 * Reads one building from server JSON, using -1 or 0 for missing scalars, and writes it back under
 * the same keys with ToObject, so a read followed by a write keeps every field.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A building of the tribe as the server keeps it.
/// </summary>
public class HouseDynamicInfoObject
{
	public int id;
	public int type;
	public int profitType;
	public int positionID;
	public int level;
	public int livingAreaSize;
	public List<int> defendedAreaPeopleSequence;
	public List<int> equipDinoIds;
	public List<int> peopleInHouse;

	public HouseDynamicInfoObject(JsonData json)
	{
		id = JsonToValue.Int(json, "id", -1);
		type = JsonToValue.Int(json, "type", -1);
		profitType = JsonToValue.Int(json, "profitType", -1);
		positionID = JsonToValue.Int(json, "positionId", -1);
		level = JsonToValue.Int(json, "level", 0);
		livingAreaSize = JsonToValue.Int(json, "livingAreaSize", 0);
		// Missing or non-array lists become empty lists, so callers such as the tutorials can read
		// peopleInHouse.Count without a null check.
		defendedAreaPeopleSequence = new List<int>(JsonToValue.IntArray(json, "defendedAreaPeopleSequence", new int[0]));
		equipDinoIds = new List<int>(JsonToValue.IntArray(json, "equipDinoIds", new int[0]));
		peopleInHouse = new List<int>(JsonToValue.IntArray(json, "peopleInHouse", new int[0]));
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["type"] = type;
		json["profitType"] = profitType;
		json["positionId"] = positionID;
		json["level"] = level;
		json["livingAreaSize"] = livingAreaSize;
		// Each list goes to JSON text and is parsed back, which turns it into a JsonData array
		// that can be stored under the key.
		json["defendedAreaPeopleSequence"] = JsonMapper.ToObject(JsonMapper.ToJson(defendedAreaPeopleSequence));
		json["equipDinoIds"] = JsonMapper.ToObject(JsonMapper.ToJson(equipDinoIds));
		json["peopleInHouse"] = JsonMapper.ToObject(JsonMapper.ToJson(peopleInHouse));
		return json;
	}
}

/*
 * Wraps a villager's server data with links to its tribe, house and dino. The properties read and
 * write through the Data object. ToObject writes back the same fields that the Data constructor
 * reads.
 */
using LitJson;

/// <summary>
/// A villager of the tribe: its data from the server, the house it lives in and the dino it is
/// equipped on.
/// </summary>
public class People
{
	public enum Profession { valueHolder, beekeeper, cubShielder, miner, lumberjack, hunter, farmer, fisher, diver }

	public enum Type { worker }

	/// <summary>
	/// A villager as the server sends it.
	/// </summary>
	public class Data
	{
		public int id;
		public string nickname;
		public Profession profession;
		public Type type;
		public int hp;
		public int dps;
		public int stamina;
		public int maxStamina;

		public Data(JsonData json)
		{
			// Missing keys fall back to defaults: id -1, an empty nickname and 0 for numbers, so
			// profession becomes valueHolder and type becomes worker.
			id = JsonToValue.Int(json, "id", -1);
			nickname = JsonToValue.String(json, "nickname", string.Empty);
			profession = (Profession)JsonToValue.Int(json, "profession", 0);
			type = (Type)JsonToValue.Int(json, "type", 0);
			hp = JsonToValue.Int(json, "hp", 0);
			dps = JsonToValue.Int(json, "dps", 0);
			stamina = JsonToValue.Int(json, "stamina", 0);
			maxStamina = JsonToValue.Int(json, "maxStamina", 0);
		}
	}

	public Data data;
	public TribalInfoObject tribe;
	public HouseDynamicInfoObject livedHouse;
	public DinoDynamicInfoObject equipDino;

	public int id { get { return data.id; } }
	/// <summary>
	/// nickname and stamina are the only properties that write into data; the rest only read.
	/// </summary>
	public string nickname { get { return data.nickname; } set { data.nickname = value; } }
	public int hp { get { return data.hp; } }
	public int dps { get { return data.dps; } }
	public int stamina { get { return data.stamina; } set { data.stamina = value; } }
	public int maxStamina { get { return data.maxStamina; } }
	public Profession profession { get { return data.profession; } }
	public Type type { get { return data.type; } }
	// 생산 중인 자리가 있으면 일하는 중
	public bool isWorking { get { foreach (ProduceData p in tribe.produceDataList.Values) if (p.peopleID == id) return true; return false; } }

	/// <summary>
	/// Writes data directly, so a villager at 3 of 10 stamina ends at 10.
	/// </summary>
	public void refillStamina()
	{
		data.stamina = data.maxStamina;
	}

	public People(Data data, TribalInfoObject tribe, HouseDynamicInfoObject livedHouse, DinoDynamicInfoObject equipDino)
	{
		this.data = data;
		this.tribe = tribe;
		this.livedHouse = livedHouse;
		this.equipDino = equipDino;
	}

	public void updateDino(DinoDynamicInfoObject dino)
	{
		equipDino = dino;
	}

	public JsonData ToObject()
	{
		// Enums go out as their numbers. The tribe, house and dino links are not written, so
		// feeding this back to Data restores only the villager's own fields.
		JsonData json = new JsonData();
		json["id"] = data.id;
		json["nickname"] = data.nickname;
		json["profession"] = (int)data.profession;
		json["type"] = (int)data.type;
		json["hp"] = data.hp;
		json["dps"] = data.dps;
		json["stamina"] = data.stamina;
		json["maxStamina"] = data.maxStamina;
		return json;
	}
}

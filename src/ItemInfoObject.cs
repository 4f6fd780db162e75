using LitJson;

/// <summary>
/// A stack of items: its type id, the amount and the rate at which it is given.
/// </summary>
public class ItemInfoObject
{
	public int type;
	public int amount;
	public float rate;

	public ItemInfoObject(int type, int amount, float rate)
	{
		this.type = type;
		this.amount = amount;
		this.rate = rate;
	}

	public ItemInfoObject(JsonData json) : this(JsonToValue.Int(json, "type", -1), JsonToValue.Int(json, "amount", 0), JsonToValue.Float(json, "rate", 1f))
	{
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["type"] = type;
		json["amount"] = amount;
		json["rate"] = (double)rate;
		return json;
	}

	/// <summary>
	/// Type ids below 100 are the currencies and resources themselves; the others fall in ranges
	/// of a thousand (growing items 500 to 999 are counted with the backpack items).
	/// </summary>
	public static DatabaseManager.ItemType getMajorType(int type)
	{
		if (type < 100)
			return (DatabaseManager.ItemType)type;
		if (type < 1000)
			return DatabaseManager.ItemType.backpackItem;
		if (type < 2000)
			return DatabaseManager.ItemType.dinoPiece;
		if (type < 3000)
			return DatabaseManager.ItemType.soulBone;
		if (type < 4000)
			return DatabaseManager.ItemType.battleItem;
		if (type < 5000)
			return DatabaseManager.ItemType.itemManualBook;
		return DatabaseManager.ItemType.dinoSkin;
	}

	/// <summary>
	/// Currencies and resources go to the tribe's own counts; other items stack in the backpack.
	/// </summary>
	public void addToTribe(TribalInfoObject tribe)
	{
		switch (getMajorType(type)) {
		case DatabaseManager.ItemType.coin: tribe.coin += amount; break;
		case DatabaseManager.ItemType.soulGem: tribe.soulGem += amount; break;
		case DatabaseManager.ItemType.friendlyPoint: tribe.friendlyPoint += amount; break;
		case DatabaseManager.ItemType.clover: tribe.clover += amount; break;
		case DatabaseManager.ItemType.meat: tribe.meat += amount; break;
		case DatabaseManager.ItemType.grass: tribe.grass += amount; break;
		case DatabaseManager.ItemType.fish: tribe.fish += amount; break;
		case DatabaseManager.ItemType.shell: tribe.shell += amount; break;
		case DatabaseManager.ItemType.wood: tribe.wood += amount; break;
		case DatabaseManager.ItemType.stone: tribe.stone += amount; break;
		case DatabaseManager.ItemType.honey: tribe.honey += amount; break;
		default:
			ItemInfoObject stack = tribe.backpack.Find(x => x.type == type);
			if (stack != null)
				stack.amount += amount;
			else
				tribe.backpack.Add(new ItemInfoObject(type, amount, 1f));
			break;
		}
	}
}

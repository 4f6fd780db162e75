// The game server stand-in's mail APIs: messages, gifts and the soul bones that gifts turn into.
using LitJson;

public partial class GameServer
{
	void registerMail()
	{
		apis["MessageAction/readMessage"] = (m, r) => { var d = new JsonData(); d["messages"] = mine(m, "messages"); return d; };
		apis["MessageAction/readGift"] = (m, r) => { var d = new JsonData(); d["gifts"] = mine(m, "gifts"); return d; };
		apis["MessageAction/delMessage"] = delMessage;
		apis["MessageAction/receiveGift"] = receiveGift;
		apis["SoulBoneAction/convertSoulBone"] = convertSoulBone;
	}

	// The entries of a state list that are addressed to the member.
	JsonData mine(JsonData member, string key)
	{
		JsonData found = array();
		foreach (JsonData entry in list(key))
			if ((long)entry["to"] == (long)member["id"])
				found.Add(entry);
		return found;
	}

	JsonData delMessage(JsonData member, JsonData request)
	{
		JsonData kept = array();
		foreach (JsonData message in list("messages")) {
			bool deleted = false;
			foreach (JsonData id in request["delId"])
				deleted |= (long)message["to"] == (long)member["id"] && num(message, "id") == (int)id;
			if (!deleted)
				kept.Add(message);
		}
		state["messages"] = kept;
		var data = new JsonData();
		data["delId"] = request["delId"];
		return data;
	}

	JsonData receiveGift(JsonData member, JsonData request)
	{
		JsonData kept = array();
		JsonData gift = null;
		foreach (JsonData g in list("gifts"))
			if ((long)g["to"] == (long)member["id"] && num(g, "messageId") == num(request, "messageId"))
				gift = g;
			else
				kept.Add(g);
		if (gift == null)
			throw new Failure(REFUSED, "No gift " + num(request, "messageId"));
		state["gifts"] = kept;
		JsonData items = array();
		foreach (JsonData item in gift["items"])
			if (ItemInfoObject.getMajorType(num(item, "type")) != DatabaseManager.ItemType.soulBone)
				items.Add(item);
		give(member, items);
		return null;
	}

	// A soul-bone item becomes a bone: its type gives the family, slot and main effect.
	JsonData convertSoulBone(JsonData member, JsonData request)
	{
		var data = new JsonData();
		data["soulBones"] = array();
		foreach (JsonData type in request["itemTypes"]) {
			int t = (int)type;
			var bone = new JsonData();
			bone["id"] = 100 + member["tribal"]["soulBones"].Count;
			bone["slot"] = t % 6;
			bone["classId"] = 2 + t / 10 % 8;
			bone["star"] = 1;
			bone["level"] = 0;
			bone["mainEffect"] = new JsonData();
			bone["mainEffect"]["type"] = t % 10;
			bone["mainEffect"]["value"] = 10;
			bone["subEffectList"] = array();
			bone["isEquipped"] = false;
			bone["isLocked"] = false;
			member["tribal"]["soulBones"].Add(bone);
			data["soulBones"].Add(bone);
		}
		return data;
	}
}

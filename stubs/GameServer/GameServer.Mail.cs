// The game server stand-in's mail and friend APIs: messages, gifts and the soul bones that gifts
// turn into, clovers between friends.
using System;
using System.Collections.Generic;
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
		apis["MessageAction/convertClover"] = convertClover;
		apis["FriendAction/giveClover"] = giveClover;
	}

	JsonData deliver(JsonData to, int type, int senderShowId, string text)
	{
		var message = new JsonData();
		int id = JsonToValue.Int(state, "nextMessageId", 1);
		state["nextMessageId"] = id + 1;
		message["id"] = id;
		message["to"] = to["id"];
		message["type"] = type;
		message["senderShowId"] = senderShowId;
		message["message"] = text;
		message["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		list("messages").Add(message);
		return message;
	}

	// The member's friends as the game's friend list reads them; none is a Facebook friend.
	JsonData friendList(JsonData member)
	{
		JsonData friends = array();
		foreach (JsonData showId in member["friends"]) {
			JsonData f = byShowId((int)showId);
			var friend = new JsonData();
			friend["memberId"] = f["id"];
			friend["showId"] = showId;
			friend["name"] = f["userInfo"]["name"];
			friend["fbId"] = f["fbId"];
			friend["fbFriend"] = false;
			friend["img"] = f["img"];
			friends.Add(friend);
		}
		return friends;
	}

	// Each listed clover mail (asked or given) gives a clover and goes; with payback, its sender
	// gets a clover back. A list naming a mail the member has not got is refused.
	JsonData convertClover(JsonData member, JsonData request)
	{
		JsonData kept = array();
		var senders = new List<int>();
		foreach (JsonData message in list("messages")) {
			bool converted = false;
			foreach (JsonData id in request["messageIds"])
				converted |= (long)message["to"] == (long)member["id"] && num(message, "id") == (int)id && (num(message, "type") == 7 || num(message, "type") == 8);
			if (!converted) {
				kept.Add(message);
				continue;
			}
			senders.Add(num(message, "senderShowId"));
		}
		if (senders.Count != request["messageIds"].Count)
			throw new Failure(REFUSED, "No such clover mail among " + request["messageIds"].ToJson());
		state["messages"] = kept;
		add(member["tribal"], "clover", senders.Count);
		if ((bool)request["payback"])
			foreach (int showId in senders)
				deliver(byShowId(showId), 9, num(member["userInfo"], "showId"), "A clover back");
		return null;
	}

	JsonData giveClover(JsonData member, JsonData request)
	{
		foreach (JsonData showId in request["friendIds"])
			if (!isFriend(member, (int)showId))
				throw new Failure(REFUSED, "Not a friend: " + showId);
		foreach (JsonData showId in request["friendIds"])
			deliver(byShowId((int)showId), 8, num(member["userInfo"], "showId"), "A clover for you");
		return null;
	}

	static bool isFriend(JsonData member, int showId)
	{
		foreach (JsonData friend in member["friends"])
			if ((int)friend == showId)
				return true;
		return false;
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

	// Each deleted "finished your event" mail credits its friendly points, up to the day's limit.
	JsonData delMessage(JsonData member, JsonData request)
	{
		JsonData kept = array();
		int events = 0;
		foreach (JsonData message in list("messages")) {
			bool deleted = false;
			foreach (JsonData id in request["delId"])
				deleted |= (long)message["to"] == (long)member["id"] && num(message, "id") == (int)id;
			if (!deleted)
				kept.Add(message);
			else if (num(message, "type") == 10)
				events++;
		}
		state["messages"] = kept;
		JsonData settings = state["settings"], tribal = member["tribal"];
		int points = Math.Min(events * num(settings, "friendFinishYourEventFriendPoint"), Math.Max(0, num(settings, "receiveFriendlyPointLimitPerDay") - num(tribal, "receiveFriendlyPoint")));
		add(tribal, "receiveFriendlyPoint", points);
		add(tribal, "friendlyPoint", points);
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

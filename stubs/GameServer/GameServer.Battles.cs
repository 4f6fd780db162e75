// The game server stand-in's battle APIs: friend battles, raid and ranked PvP, PvE, nation war,
// and the small player updates (cutscene seen, villager renamed). Battles and logs are kept in
// the state's "battles" and "logs".
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
	void registerBattles()
	{
		apis["PvpAction/assignPvpList"] = (m, r) => friendBattle(m, r, "friend");
		apis["PvpAction/readFriendlyPvpList"] = (m, r) => friendBattle(m, r, "practice");
		apis["PvpAction/pvpFriendCost"] = (m, r) => { spend(m["tribal"], "friendlyPoint", num(state["settings"], "vsFriendCost")); return null; };
		apis["PvpAction/quitFriendList"] = (m, r) => { closeAll(m, "friend"); closeAll(m, "practice"); return null; };
		apis["PvpAction/quitFriendPvp"] = (m, r) => { close(openBattle(m, "friend", -1), 0); return null; };
		apis["PvpAction/endFriendPvp"] = (m, r) => { close(openBattle(m, "friend", (long)r["pvpSet"]["id"]), num(r["pvpSet"], "result")); return null; };
		apis["PvpAction/quitCandidate"] = (m, r) => { closeAll(m, "raid"); closeAll(m, "rank"); return null; };
		apis["PvpAction/endPvp"] = endPvp;
		apis["PvpAction/quitPvp"] = quitPvp;
		apis["PvpAction/buyPvpRaidNum"] = (m, r) => buyAttempts(m, "pvpRaidNum");
		apis["PvpAction/buyPvpRankNum"] = (m, r) => buyAttempts(m, "pvpRankNum");
		apis["PvpAction/readPvpLog"] = readPvpLog;
		apis["PveAction/startPve"] = startPve;
		apis["PveAction/endPve"] = endPve;
		apis["PveAction/quitPve"] = (m, r) => { close(openBattle(m, "pve", -1), -1); return null; };
		apis["PvpAction/readNationWarList"] = (m, r) => nationWarList(m, num(r, "point"), false);
		apis["PvpAction/resetNationWarList"] = (m, r) => { spend(m["tribal"], "soulGem", num(state["settings"], "nationWarRefreshOpponentCost")); return nationWarList(m, num(r, "point"), true); };
		apis["PvpAction/buyNationWar"] = (m, r) => { spend(m["tribal"], "soulGem", num(state["settings"], "nationWarTimesCost")); add(m["nationWar"], "nationWarTimes", -num(state["settings"], "nationWarTimesAmount")); return null; };
		apis["PvpAction/endNationWar"] = endNationWar;
		apis["PvpAction/readNationWar"] = (m, r) => { var d = new JsonData(); d["NationWarDymanic"] = m["nationWar"]; return d; };
		apis["PvpAction/readNationWarLeaderLoard"] = readLeaderboards;
		apis["PveAction/lookedOpCg"] = (m, r) => { m["lookedOpCg"] = true; return null; };
		apis["PeopleAction/updatePeopleNickname"] = updatePeopleNickname;
	}

	JsonData byShowId(int showId)
	{
		foreach (JsonData m in list("members"))
			if (num(m["userInfo"], "showId") == showId)
				return m;
		return null;
	}

	JsonData newBattle(JsonData member, JsonData defender, string mode, int stage = 0)
	{
		var battle = new JsonData();
		long id = JsonToValue.Long(state, "nextBattleId", 1);
		state["nextBattleId"] = id + 1;
		battle["id"] = id;
		battle["mode"] = mode;
		battle["attackerId"] = member["id"];
		battle["defenderId"] = defender == null ? -1L : (long)defender["id"];
		battle["stage"] = stage;
		battle["open"] = true;
		list("battles").Add(battle);
		return battle;
	}

	static bool isOpen(JsonData battle, JsonData member, string mode)
	{
		return (bool)battle["open"] && (long)battle["attackerId"] == (long)member["id"] && (string)battle["mode"] == mode;
	}

	// The member's open battle of a mode (with that id, or the latest when id is -1).
	JsonData openBattle(JsonData member, string mode, long id)
	{
		JsonData found = null;
		foreach (JsonData b in list("battles"))
			if (isOpen(b, member, mode) && (id == -1 || (long)b["id"] == id))
				found = b;
		if (found == null)
			throw new Failure(REFUSED, "No open " + mode + " battle");
		return found;
	}

	void close(JsonData battle, int result)
	{
		battle["open"] = false;
		battle["result"] = result;
	}

	// Cancels the member's open battles of a mode.
	void closeAll(JsonData member, string mode)
	{
		foreach (JsonData b in list("battles"))
			if (isOpen(b, member, mode))
				close(b, -1);
	}

	// What a battle against a member puts at stake, as the client's PvPSetInfoObject reads it.
	JsonData pvpSet(JsonData battle, JsonData defender)
	{
		JsonData set = copy(defender["stake"]);
		set["id"] = battle["id"];
		set["memberId"] = defender["id"];
		set["memberName"] = defender["userInfo"]["name"];
		set["img"] = defender["img"];
		return set;
	}

	JsonData friendBattle(JsonData member, JsonData request, string mode)
	{
		int showId = num(request, "memberId");
		JsonData defender = byShowId(showId);
		if (!isFriend(member, showId) || defender == null)
			throw new Failure(REFUSED, "Not a friend: " + showId);
		closeAll(member, mode);
		var data = new JsonData();
		data["pvpSet"] = pvpSet(newBattle(member, defender, mode), defender);
		data["tribal"] = defender["tribal"];
		if (defender.Contains("bandSummary"))
			data["bandSummary"] = defender["bandSummary"];
		return data;
	}

	// At login each player has a raid and a ranked candidate: the next members after the last one met.
	void matchCandidates(JsonData member)
	{
		foreach (string mode in new[] { "raid", "rank" }) {
			bool open = false;
			foreach (JsonData b in list("battles"))
				open |= isOpen(b, member, mode);
			List<JsonData> others = opponents(member);
			if (!open)
				newBattle(member, others[list("battles").Count % others.Count], mode);
		}
	}

	List<JsonData> opponents(JsonData member)
	{
		var others = new List<JsonData>();
		foreach (JsonData m in list("members"))
			if ((long)m["id"] != (long)member["id"] && m.Contains("stake"))
				others.Add(m);
		return others;
	}

	void log(JsonData battle, int result)
	{
		var entry = new JsonData();
		entry["id"] = battle["id"];
		entry["kind"] = battle["mode"];
		entry["attackerId"] = battle["attackerId"];
		entry["defenderId"] = battle["defenderId"];
		entry["result"] = result;
		entry["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		list("logs").Add(entry);
	}

	// Ends the ranked or raid battle: one attempt is used, the log is written, the coins are won.
	JsonData endPvp(JsonData member, JsonData request)
	{
		JsonData set = request["pvpSet"];
		JsonData battle = null;
		foreach (JsonData b in list("battles"))
			if ((long)b["id"] == (long)set["id"] && (isOpen(b, member, "raid") || isOpen(b, member, "rank")))
				battle = b;
		if (battle == null)
			throw new Failure(REFUSED, "No open battle " + set["id"].ToJson());
		finishPvp(member, battle, num(set, "result"));
		add(member["tribal"], "coin", num(set, "totemCoin"));
		foreach (JsonData house in set["houseCoin"])
			add(member["tribal"], "coin", num(house, "coin"));
		return null;
	}

	void finishPvp(JsonData member, JsonData battle, int result)
	{
		close(battle, result);
		log(battle, result);
		add(member["tribal"], (string)battle["mode"] == "raid" ? "pvpRaidNum" : "pvpRankNum", -1);
	}

	// Giving up the ranked or raid battle under way counts as a loss.
	JsonData quitPvp(JsonData member, JsonData request)
	{
		JsonData battle = null;
		foreach (JsonData b in list("battles"))
			if (isOpen(b, member, "raid") || isOpen(b, member, "rank"))
				battle = battle ?? b;
		if (battle == null)
			throw new Failure(REFUSED, "No battle to quit");
		finishPvp(member, battle, 0);
		return null;
	}

	JsonData buyAttempts(JsonData member, string key)
	{
		spend(member["tribal"], "soulGem", num(state["settings"], "pvpNumCost"));
		add(member["tribal"], key, num(state["settings"], "pvpNumPerPurchase"));
		return null;
	}

	JsonData readPvpLog(JsonData member, JsonData request)
	{
		var data = new JsonData();
		data["pvpRaidLogViewList"] = array();
		data["pvpRankLogViewList"] = array();
		data["arenaLogViewList"] = array();
		foreach (JsonData entry in list("logs"))
			if ((long)entry["attackerId"] == (long)member["id"] || (long)entry["defenderId"] == (long)member["id"]) {
				string kind = (string)entry["kind"];
				data[kind == "raid" ? "pvpRaidLogViewList" : kind == "rank" ? "pvpRankLogViewList" : "arenaLogViewList"].Add(entry);
			}
		return data;
	}

	JsonData stage(int id)
	{
		if (!state["pveStages"].Contains(id.ToString()))
			throw new Failure(REFUSED, "No stage " + id);
		return state["pveStages"][id.ToString()];
	}

	static bool cleared(JsonData member, int stage)
	{
		foreach (JsonData s in member["tribal"]["pveStages"])
			if ((int)s == stage)
				return true;
		return false;
	}

	// The first-clear gifts come only while the stage has not been cleared.
	JsonData startPve(JsonData member, JsonData request)
	{
		int id = num(request["pveSet"], "pveStageId");
		JsonData pve = stage(id);
		var data = new JsonData();
		data["pveId"] = newBattle(member, null, "pve", id)["id"];
		data["pveStage"] = new JsonData();
		data["pveStage"]["passGifts"] = pve["passGifts"];
		if (!cleared(member, id))
			data["pveStage"]["firstGifts"] = pve["firstGifts"];
		return data;
	}

	JsonData endPve(JsonData member, JsonData request)
	{
		JsonData set = request["pveSet"];
		JsonData battle = openBattle(member, "pve", (long)set["id"]);
		int result = num(set, "result");
		close(battle, result);
		if (result != 1)
			return null;
		int id = num(battle, "stage");
		if (!cleared(member, id)) {
			member["tribal"]["pveStages"].Add(id);
			give(member, stage(id)["firstGifts"]);
		}
		give(member, stage(id)["passGifts"]);
		add(member["tribal"], "coin", num(set, "totemCoin"));
		return null;
	}

	// Gifts go to the tribe through the game's own item rules.
	void give(JsonData member, JsonData items)
	{
		TribalInfoObject tribe = new TribalInfoObject(member["tribal"]);
		foreach (JsonData item in items)
			new ItemInfoObject(item).addToTribe(tribe);
		JsonData updated = tribe.ToObject();
		foreach (string key in new[] { "coin", "soulGem", "friendlyPoint", "clover", "meat", "grass", "fish", "shell", "wood", "stone", "honey", "backpack" })
			member["tribal"][key] = updated[key];
	}

	// Three opponents a station; a reset shows the next three.
	JsonData nationWarList(JsonData member, int station, bool reset)
	{
		if (station < 1 || station > 3)
			throw new Failure(REFUSED, "No station " + station);
		JsonData offsets = member["nationWar"].Contains("offsets") ? member["nationWar"]["offsets"] : (member["nationWar"]["offsets"] = JsonMapper.ToObject("[0,0,0]"));
		if (reset)
			offsets[station - 1] = (int)offsets[station - 1] + 3;
		List<JsonData> others = opponents(member);
		var data = new JsonData();
		data["defMemberInfos"] = array();
		data["defTribals"] = array();
		data["defBandSummarys"] = array();
		for (int i = 0; i < 3; i++) {
			JsonData defender = others[((int)offsets[station - 1] + i + (station - 1) * 3) % others.Count];
			data["defMemberInfos"].Add(pvpSet(newBattle(member, defender, "nationWar", station), defender));
			data["defTribals"].Add(defender["tribal"]);
			data["defBandSummarys"].Add(defender.Contains("bandSummary") ? defender["bandSummary"] : null);
		}
		return data;
	}

	// One attempt is used, skipped (auto) or fought; each win adds to the wins and to the station's
	// standings. nationWarTimes counts the attempts used.
	JsonData endNationWar(JsonData member, JsonData request)
	{
		JsonData war = member["nationWar"];
		int station = num(request, "point");
		add(war, "nationWarTimes", 1);
		int wins = 0;
		foreach (JsonData result in request["results"])
			wins += (int)result == 1 ? 1 : 0;
		add(war, "wins", wins);
		war["points"][station - 1] = (int)war["points"][station - 1] + wins * 10;
		closeAll(member, "nationWar");
		return null;
	}

	JsonData readLeaderboards(JsonData member, JsonData request)
	{
		var data = new JsonData();
		data["leaderboards"] = array();
		for (int station = 0; station < 3; station++) {
			var board = new List<JsonData>();
			foreach (JsonData m in list("members"))
				if (m.Contains("nationWar") && m["nationWar"].Contains("points") && (int)m["nationWar"]["points"][station] > 0) {
					var row = new JsonData();
					row["standingsPoint"] = m["nationWar"]["points"][station];
					row["memberInfo"] = new JsonData();
					row["memberInfo"]["memberId"] = m["id"];
					row["memberInfo"]["showId"] = m["userInfo"]["showId"];
					row["memberInfo"]["name"] = m["userInfo"]["name"];
					board.Add(row);
				}
			board.Sort((a, b) => ((int)b["standingsPoint"]).CompareTo((int)a["standingsPoint"]));
			JsonData rows = array();
			for (int i = 0; i < board.Count; i++) {
				board[i]["rank"] = i + 1;
				rows.Add(board[i]);
			}
			data["leaderboards"].Add(rows);
		}
		return data;
	}

	JsonData updatePeopleNickname(JsonData member, JsonData request)
	{
		foreach (JsonData p in member["tribal"]["people"])
			if (num(p, "id") == num(request, "peopleId")) {
				p["nickname"] = request["nickname"];
				return null;
			}
		throw new Failure(REFUSED, "No villager " + num(request, "peopleId"));
	}
}

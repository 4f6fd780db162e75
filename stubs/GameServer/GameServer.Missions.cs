// The game server stand-in's teaching tasks and what their lessons send: closing a task (its
// rewards credited), drawing a voucher's gifts, dinos made from items, the arena dinos, homing a
// dino and filling villagers' stamina with honey.
using LitJson;

public partial class GameServer
{
	void registerMissions()
	{
		apis["MissionAction/closeTeachingTask"] = closeTeachingTask;
		apis["ItemAction/drawGifts"] = drawGifts;
		apis["DinoAction/createDinoByItem"] = createDinoByItem;
		apis["ArenaAction/changeArenaAttackerDino"] = (member, request) => setDino(member, request, "arenaAttackerDinoId");
		apis["ArenaAction/changeArenaDefenderDino"] = (member, request) => setDino(member, request, "arenaDefenderDinoId");
		apis["DinoAction/moveInDino"] = moveInDino;
		apis["PeopleAction/peopleFillStamina"] = peopleFillStamina;
	}

	JsonData findIn(JsonData list, string key, int value)
	{
		foreach (JsonData entry in list)
			if (num(entry, key) == value)
				return entry;
		return null;
	}

	// 열린 과제만 닫히고, 그 보상이 부족에 들어감
	JsonData closeTeachingTask(JsonData member, JsonData request)
	{
		int taskId = num(request, "taskId");
		JsonData mission = findIn(member["missions"], "taskId", taskId);
		if (mission == null || JsonToValue.Bool(mission, "finished", false))
			throw new Failure(REFUSED, "No open teaching task " + taskId);
		mission["finished"] = true;
		JsonData setting = state["settings"]["missionSettings"][taskId.ToString()];
		foreach (JsonData reward in setting["rewards"])
			credit(member["tribal"], num(reward, "type"), num(reward, "amount"));
		return null;
	}

	// 100 미만은 재화(설정의 itemKeys 이름), 그 밖은 가방
	void credit(JsonData tribal, int type, int amount)
	{
		JsonData keys = state["settings"]["itemKeys"];
		if (keys.ContainsKey(type.ToString())) {
			add(tribal, (string)keys[type.ToString()], amount);
			return;
		}
		JsonData stack = findIn(tribal["backpack"], "type", type);
		if (stack == null) {
			stack = new JsonData();
			stack["type"] = type;
			stack["amount"] = 0;
			tribal["backpack"].Add(stack);
		}
		add(stack, "amount", amount);
	}

	// 상품권 하나를 쓰고, 그 뽑기의 경기장 공룡 아이템
	JsonData drawGifts(JsonData member, JsonData request)
	{
		JsonData voucher = findIn(member["tribal"]["backpack"], "type", num(request, "voucherType"));
		if (voucher == null || num(voucher, "amount") < 1)
			throw new Failure(REFUSED, "No voucher");
		add(voucher, "amount", -1);
		JsonData draw = state["settings"]["gachaDraws"][num(request, "drawId").ToString()];
		var gift = new JsonData();
		gift["type"] = draw[random.Next(draw.Count)];
		gift["amount"] = 1;
		var data = new JsonData();
		data["gifts"] = array();
		data["gifts"].Add(gift);
		return data;
	}

	JsonData createDinoByItem(JsonData member, JsonData request)
	{
		JsonData tribal = member["tribal"];
		var data = new JsonData();
		data["dinos"] = array();
		foreach (JsonData staticId in request["staticIds"]) {
			var dino = new JsonData();
			dino["id"] = tribal["dinos"].Count + 1;
			dino["staticId"] = (int)staticId;
			dino["soulLevel"] = 1;
			dino["stamina"] = 180;
			dino["equipPeopleIds"] = array();
			dino["battleItems"] = array();
			tribal["dinos"].Add(dino);
			data["dinos"].Add(dino);
		}
		return data;
	}

	JsonData ownDino(JsonData member, JsonData request)
	{
		JsonData dino = findIn(member["tribal"]["dinos"], "id", num(request, "dinoId"));
		if (dino == null)
			throw new Failure(REFUSED, "No such dino");
		return dino;
	}

	JsonData setDino(JsonData member, JsonData request, string key)
	{
		member["tribal"][key] = ownDino(member, request)["id"];
		return null;
	}

	// 우리 0은 경기장
	JsonData moveInDino(JsonData member, JsonData request)
	{
		ownDino(member, request);
		int zooId = num(request, "zooId");
		if (zooId == 0)
			member["tribal"]["arenaZooDinoId"] = request["dinoId"];
		else
			findIn(member["tribal"]["dinoZoos"], "id", zooId)["dinoId"] = request["dinoId"];
		return null;
	}

	// 한 사람에 꿀 peopleFullStaminaHoneyCost
	JsonData peopleFillStamina(JsonData member, JsonData request)
	{
		JsonData tribal = member["tribal"];
		var data = new JsonData();
		data["people"] = array();
		foreach (JsonData id in request["peopleIds"]) {
			JsonData people = findIn(tribal["people"], "id", (int)id);
			if (people == null)
				throw new Failure(REFUSED, "No such villager");
			spend(tribal, "honey", num(state["settings"], "peopleFullStaminaHoneyCost"));
			people["stamina"] = people["maxStamina"];
			data["people"].Add(people);
		}
		data["honey"] = tribal["honey"];
		return data;
	}
}

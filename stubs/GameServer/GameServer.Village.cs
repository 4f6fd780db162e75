// The game server stand-in's village APIs: building dino pens and the plus tribe's daily gems.
using LitJson;

public partial class GameServer
{
	void registerVillage()
	{
		apis["HouseAction/buildDinoZoo"] = buildDinoZoo;
		apis["HocAction/harvestDailyIncome"] = harvestDailyIncome;
	}

	// A pen costs what houseSettings lists for type 7 at level 1; the tribe level caps the pens.
	JsonData buildDinoZoo(JsonData member, JsonData request)
	{
		JsonData tribal = member["tribal"];
		JsonData settings = state["settings"];
		int level = num(tribal, "tribalLevel");
		if (tribal["dinoZoos"].Count >= num(settings["buildLimit"][level.ToString()], "dinoZoo"))
			throw new Failure(REFUSED, "No more dino zoos at level " + level);
		JsonData cost = settings["houseSettings"]["7"]["1"];
		if (num(tribal, "wood") < num(cost, "requiredWood") || num(tribal, "stone") < num(cost, "requiredStone"))
			throw new Failure(REFUSED, "Not enough wood or stone");
		spend(tribal, "wood", num(cost, "requiredWood"));
		spend(tribal, "stone", num(cost, "requiredStone"));
		var zoo = new JsonData();
		zoo["id"] = tribal["dinoZoos"].Count + 1;
		tribal["dinoZoos"].Add(zoo);

		var data = new JsonData();
		data["dinoZoo"] = zoo;
		data["wood"] = tribal["wood"];
		data["stone"] = tribal["stone"];
		return data;
	}

	JsonData harvestDailyIncome(JsonData member, JsonData request)
	{
		JsonData tribal = member["tribal"];
		if (!JsonToValue.Bool(tribal, "plus", false) || JsonToValue.Bool(tribal["hocMemberInfo"], "isReceived", true))
			throw new Failure(REFUSED, "No daily soul gems to collect");
		add(tribal, "soulGem", num(state["settings"], "dailyIncomeSoulgem"));
		tribal["hocMemberInfo"]["isReceived"] = true;
		return null;
	}
}

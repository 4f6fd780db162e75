/*
 * Reports a finished PvE stage with its result, stars, totem coin, attacking dino and its
 * remaining HP, house coins and battle items. The extension waits for the command to complete. On
 * failure it shows the error and calls DatabaseManager.hardRestart before stopping.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;

[APItype.InformServerWithoutACK]
public static class DBCendPveExt
{
	public static IEnumerator endPvE(this DatabaseManager dbm, long pveID, int result, int starLevel, int totemCoin, int dinoID, float attDinoFinishHp, List<PvPHouseCoinInfoObject> houseCoin, List<int> battleItem)
	{
		DBCendPvE command = new DBCendPvE(dbm, pveID, result, starLevel, totemCoin, dinoID, attDinoFinishHp, houseCoin, battleItem);
		dbm.commandQueue.push( command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;

		if(!command.result.isSuccess) {
			yield return dbm.StartCoroutine(SystemDialog.confirmDialog(command.getErrorMessage(), string.Empty));
			DatabaseManager.hardRestart();
			yield break;
		}

		yield break;
	}
}

public class DBCendPvE : DBCommandBase
{
	public DBCendPvE(DatabaseManager dbm, long pveID, int result, int starLevel, int totemCoin, int dinoID, float attDinoFinishHp, List<PvPHouseCoinInfoObject> houseCoin, List<int> battleItem) : base(dbm)
	{
		// Priority is the fixed number 101 here, unlike the shared tribalOptPriority used by most
		// commands in this group.
		priority = 101;
		targetAPI = "PveAction/endPve";
		apiDebugCode = "EPVE";

		data["pveSet"] = new JsonData();
		data["pveSet"]["id"] = pveID;
		data["pveSet"]["result"] = result;
		data["pveSet"]["dinoId"] = dinoID;
        data["pveSet"]["dinoHp"] = (double)attDinoFinishHp; // LitJson앞으로 float이 제대로 인식못함.
        data["pveSet"]["star"] = 1;
		data["pveSet"]["totemCoin"] = totemCoin;
		// Lists are serialised to JSON text and parsed back so they are stored as nested JsonData
		// arrays.
		data["pveSet"]["houseCoin"] = JsonMapper.ToObject(JsonMapper.ToJson(houseCoin));
		data["battleItems"] = JsonMapper.ToObject(JsonMapper.ToJson(battleItem));

		// This later assignment replaces the earlier star value, so the request carries starLevel.
		data["pveSet"]["star"] = starLevel;
	}
}

/*
 * Reports a finished PvP battle with its result, totem coin, attacking dino, its remaining HP, a
 * damage position id, house coins, a process record and battle items. The extension waits for
 * completion. A failure shows the error dialog and then calls DatabaseManager.hardRestart.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

[APItype.InformServerWithACK]
public static class DBCendPvpExt
{
	public static IEnumerator endPvP(this DatabaseManager dbm, long pvpID, int result, int totemCoin, int dinoID, float attDinoFinishHp,  int damagePositionId , List<PvPHouseCoinInfoObject> houseCoin, Dictionary<string,string> pvpprocess , List<int> battleItem)
	{
		DBCendPvp command = new DBCendPvp(dbm, pvpID, result, totemCoin, dinoID, attDinoFinishHp, damagePositionId, houseCoin, pvpprocess, battleItem);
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

public class DBCendPvp : DBCommandBase
{
	public DBCendPvp(DatabaseManager dbm, long pvpID, int result, int totemCoin, int dinoID, float attDinoFinishHp, int damagePositionId, List<PvPHouseCoinInfoObject> houseCoin, Dictionary<string,string> pvpprocess, List<int> battleItem) : base(dbm)
	{
		priority = 101;
		targetAPI = "PvpAction/endPvp";
		apiDebugCode = "PENP";

		data["pvpSet"] = new JsonData();
		data["pvpSet"]["id"] = pvpID;
		data["pvpSet"]["result"] = result;
		data["pvpSet"]["dinoId"] = dinoID;
        data["pvpSet"]["dinoHp"] = (double)attDinoFinishHp; // LitJson앞으로 float이 제대로 인식못함.
        data["pvpSet"]["totemCoin"] = totemCoin;
		// Lists become JsonData by serialising to JSON text and parsing it back, giving nested
		// arrays rather than strings.
		data["pvpSet"]["houseCoin"] = JsonMapper.ToObject(JsonMapper.ToJson(houseCoin));
		data["battleItems"] = JsonMapper.ToObject(JsonMapper.ToJson(battleItem));
		// Unlike houseCoin, pvpprocess stays a JSON string, so the server receives it as one
		// string value inside pvpSet.
		data["pvpSet"]["pvpprocess"] = JsonMapper.ToJson(pvpprocess);
        data["pvpSet"]["damagePositionId"] = damagePositionId;
    }
}

/*
 * Starts a PvE stage by sending the stage id, the attacking dino id and per-person stamina costs.
 * It then records the returned PvE id and reward lists on the existing dbm.pvpSetInfoObject. The
 * extension only waits for completion; failures get no dialog here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[APItype.RequestingData]
public static class DBCstartPveExt
{
	public static IEnumerator startPvE(this DatabaseManager dbm, int stageID, int dinoID, List<int> peopleStaminaCost)
	{
		DBCstartPvE command = new DBCstartPvE(dbm, stageID, dinoID, peopleStaminaCost);
		dbm.commandQueue.push(command);
		while (command.executing != DBCommandBase.Status.completed)
			yield return null;
	}
}

public class DBCstartPvE : DBCommandBase
{
	public DBCstartPvE(DatabaseManager dbm, int stageID, int dinoID, List<int> peopleStaminaCost) : base(dbm)
	{
		priority = 101;
		targetAPI = "PveAction/startPve";
		apiDebugCode = "SPVE";

		data["pveSet"] = new LitJson.JsonData();
		data["pveSet"]["pveStageId"] = stageID;
		data["pveSet"]["dinoId"] = dinoID;
		data["pveSet"]["peopleStaminaCost"] = LitJson.JsonMapper.ToObject( new LitJson.JsonReader(LitJson.JsonMapper.ToJson(peopleStaminaCost)));
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());
		if(result.isSuccess) {
			// Writes into the existing pvpSetInfoObject, so one must already be set before this
			// runs; a missing pveId yields -1.
			dbm.pvpSetInfoObject.id = LitJson.JsonToValue.Long( result.data, "pveId", -1L);
			// Each reward list is replaced before filling, so a stage without that gift key leaves
			// it empty rather than holding old rewards.
			dbm.pvpSetInfoObject.extraWinRewards = new List<ItemInfoObject>();
			// firstGifts fill extraWinRewards and passGifts fill winRewards; each entry's type and
			// amount default to -1 when absent.
			if(result.data["pveStage"].Contains("firstGifts")) {
				for(int i=0; i<result.data["pveStage"]["firstGifts"].Count; i++) {
					int gift = LitJson.JsonToValue.Int( result.data["pveStage"]["firstGifts"][i], "type", -1);
					int amount = LitJson.JsonToValue.Int( result.data["pveStage"]["firstGifts"][i], "amount", -1);
					dbm.pvpSetInfoObject.extraWinRewards.Add( new ItemInfoObject( gift, amount, 1f));
				}
			}
			dbm.pvpSetInfoObject.winRewards = new List<ItemInfoObject>();
			if(result.data["pveStage"].Contains("passGifts")) {
				for(int i=0; i<result.data["pveStage"]["passGifts"].Count; i++) {
					int gift = LitJson.JsonToValue.Int( result.data["pveStage"]["passGifts"][i], "type", -1);
					int amount = LitJson.JsonToValue.Int( result.data["pveStage"]["passGifts"][i], "amount", -1);
					dbm.pvpSetInfoObject.winRewards.Add( new ItemInfoObject( gift, amount, 1f));
				}
			}
		}
		executing = Status.completed;
	}
}

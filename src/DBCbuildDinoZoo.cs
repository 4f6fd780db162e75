using System;
using System.Collections;
using LitJson;

[APItype.InformServerWithACK]
public static class DBCbuildDinoZooExt
{
	/// <summary>
	/// Builds a dino pen with the tribe's wood and stone. A refusal shows its dialog before the
	/// callback gets false.
	/// </summary>
	public static IEnumerator buildDinoZoo(this DatabaseManager dbm, Action<bool> isSuccess)
	{
		return dbm.commandQueue.pushAndWait(new DBCbuildDinoZoo(dbm), isSuccess);
	}
}

public class DBCbuildDinoZoo : DBCommandBase
{
	public DBCbuildDinoZoo(DatabaseManager dbm) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "HouseAction/buildDinoZoo";
		apiDebugCode = "BDZO";
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess) {
			dbm.tribeInfo.dinoZoos.Add(new DinoZooInfoObject(result.data["dinoZoo"]));
			dbm.tribeInfo.wood = JsonToValue.Int(result.data, "wood", dbm.tribeInfo.wood);
			dbm.tribeInfo.stone = JsonToValue.Int(result.data, "stone", dbm.tribeInfo.stone);
		}
		executing = Status.completed;
	}
}

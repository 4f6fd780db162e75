using System;
using System.Collections;
using LitJson;

[APItype.RequestingData]
public static class DBCconvertDinoExt
{
	/// <summary>
	/// Makes a dino for each static id from the tribe's dino items; the new dinos go to the
	/// callback.
	/// </summary>
	public static IEnumerator createDinoByItem(this DatabaseManager dbm, int[] staticIds, Action<DinoDynamicInfoObject[]> setDinos)
	{
		DBCconvertDino command = new DBCconvertDino(dbm, staticIds);
		yield return dbm.StartCoroutine(dbm.commandQueue.pushAndWait(command, delegate { }));
		if (!command.result.isSuccess)
			yield break;
		DinoDynamicInfoObject[] dinos = new DinoDynamicInfoObject[command.result.data["dinos"].Count];
		for (int i = 0; i < dinos.Length; i++)
			dinos[i] = new DinoDynamicInfoObject(command.result.data["dinos"][i]);
		setDinos(dinos);
	}
}

public class DBCconvertDino : DBCommandBase
{
	public DBCconvertDino(DatabaseManager dbm, int[] staticIds) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "DinoAction/createDinoByItem";
		apiDebugCode = "CRDN";
		data["staticIds"] = JsonMapper.ToObject(JsonMapper.ToJson(staticIds));
	}
}

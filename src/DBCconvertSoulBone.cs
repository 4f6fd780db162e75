/*
 * Asks the server to turn soul-bone items into soul bones, then gives the results to the tribe and
 * a callback. The extension queues a DBCconvertSoulBone and polls it each frame until the queue
 * marks it completed. On failure it shows the command's error message and stops, so neither the
 * backpack nor the callback is told.
 */
using System;
using System.Collections;
using LitJson;

[APItype.RequestingData]
public static class DBCconvertSoulBoneExt
{
	/// <summary>
	/// Turns soul-bone items into soul bones on the server; the new bones go into the tribe's
	/// backpack and to the callback.
	/// </summary>
	public static IEnumerator convertSoulBone(this DatabaseManager dbm, int[] itemTypes, Action<SoulBoneInfoObject[]> setSoulBones, TribalInfoObject tribe)
	{
		DBCconvertSoulBone command = new DBCconvertSoulBone(dbm, itemTypes);
		dbm.commandQueue.push(command);

		// This polls the command instead of using pushAndWait, so every failure type gets the
		// dialog below.
		while(command.executing != DBCommandBase.Status.completed)
			yield return null;

		if(!command.result.isSuccess) {
			yield return dbm.StartCoroutine(SystemDialog.confirmDialog(command.getErrorMessage(), string.Empty));
			yield break;
		}

		SoulBoneInfoObject[] soulBones = new SoulBoneInfoObject[command.result.data["soulBones"].Count];
		for(int i = 0; i < soulBones.Length; i++)
			soulBones[i] = new SoulBoneInfoObject(command.result.data["soulBones"][i]);
		tribe.soulBoneBackPack.AddRange(soulBones);
		if (setSoulBones != null)
			setSoulBones(soulBones);
	}
}

public class DBCconvertSoulBone : DBCommandBase
{
	public DBCconvertSoulBone(DatabaseManager dbm, int[] itemTypes) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "SoulBoneAction/convertSoulBone";
		apiDebugCode = "CVSB";
		// The int array goes through a JSON round trip so it is stored as a JSON array, e.g. {3,
		// 7} becomes [3,7].
		data["itemTypes"] = JsonMapper.ToObject(JsonMapper.ToJson(itemTypes));
	}
}

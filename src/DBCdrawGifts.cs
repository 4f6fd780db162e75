/*
 * Draws a voucher's gifts on the server and builds item objects from the reply's gifts array. The
 * extension waits through pushAndWait with an empty callback. On failure it shows at most the
 * queue's dialog and ends without calling setGifts.
 */
using System;
using System.Collections;

[APItype.RequestingData]
public static class DBCdrawGiftsExt
{
	/// <summary>
	/// Draws the gifts of a voucher on the server, which spends it; the gifts go to the callback.
	/// </summary>
	public static IEnumerator drawGifts(this DatabaseManager dbm, int drawId, int amount, int voucherType, Action<ItemInfoObject[]> setGifts, bool addToTribe)
	{
		DBCdrawGifts command = new DBCdrawGifts(dbm, drawId, amount, voucherType);
		yield return dbm.StartCoroutine(dbm.commandQueue.pushAndWait(command, delegate { }));
		if (!command.result.isSuccess)
			yield break;
		ItemInfoObject[] gifts = new ItemInfoObject[command.result.data["gifts"].Count];
		for (int i = 0; i < gifts.Length; i++) {
			gifts[i] = new ItemInfoObject(command.result.data["gifts"][i]);
			// With addToTribe, each gift is added to the tribe as it is built; otherwise adding is
			// left to the caller.
			if (addToTribe)
				gifts[i].addToTribe(dbm.tribeInfo);
		}
		// setGifts is called without a null check, so callers must pass one.
		setGifts(gifts);
	}
}

public class DBCdrawGifts : DBCommandBase
{
	public DBCdrawGifts(DatabaseManager dbm, int drawId, int amount, int voucherType) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "ItemAction/drawGifts";
		apiDebugCode = "DRGF";
		data["drawId"] = drawId;
		data["amount"] = amount;
		data["voucherType"] = voucherType;
	}
}

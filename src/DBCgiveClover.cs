/*
 * Sends clovers to friends and, on success, records the send time for those ids through the social
 * hub. The ids are sent as a JSON array and also kept in a field, because execute needs them after
 * the reply. The extension returns the queue's pushAndWait coroutine and ignores the result.
 */
using System.Collections;
using LitJson;

[APItype.InformServerWithACK]
public static class DBCgiveCloverExt
{
	/// <summary>
	/// Sends a clover to each friend, by show id, and notes when it was sent.
	/// </summary>
	public static IEnumerator giveClover(this DatabaseManager dbm, long[] friendIDs)
	{
		return dbm.commandQueue.pushAndWait(new DBCgiveClover(dbm, friendIDs), isSuccess => { });
	}
}

public class DBCgiveClover : DBCommandBase
{
	private long[] friendIDs;

	public DBCgiveClover(DatabaseManager dbm, long[] friendIDs) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "FriendAction/giveClover";
		apiDebugCode = "GVCL";
		data["friendIds"] = JsonMapper.ToObject(JsonMapper.ToJson(friendIDs));
		this.friendIDs = friendIDs;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess)
			dbm.socialHub.updateSendCloverTime(friendIDs);
		executing = Status.completed;
	}
}

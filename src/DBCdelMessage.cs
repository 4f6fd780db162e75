/*
 * Tells the server to delete mails by id without waiting for the result. The extension queues the
 * command and yields once, so the caller goes on before the command has run. On success, execute
 * passes the reply data to the mailbox's archive deletion.
 */
using System.Collections;
using LitJson;

[APItype.InformServerWithoutACK]
public static class DBCdelMessageExt
{
	public static IEnumerator delMessage(this DatabaseManager dbm, int[] mailIDs)
	{
		DBCdelMessage command = new DBCdelMessage(dbm, mailIDs);
		dbm.commandQueue.push(command);

		yield return null;
	}
}

public class DBCdelMessage : DBCommandBase
{
	public DBCdelMessage(DatabaseManager dbm, int[] mailIDs) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "MessageAction/delMessage";
		apiDebugCode = "DLMS";
		data["delId"] = JsonMapper.ToObject(JsonMapper.ToJson(mailIDs));
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		// 서버에서 지워진 메일은 보관함에서도 지움
		if(result.isSuccess)
			dbm.mailbox.delMailFromArchive(result.data);
		// This is set only after the archive update, so anything polling for completion sees the
		// mailbox already changed.
		executing = Status.completed;
	}
}

/*
 * Fetches the messages and hands them to the given mailbox to parse. This happens only when the
 * reply succeeds and carries a messages key. The extension queues the command and polls until it
 * completes, and shows nothing on failure.
 */
using System.Collections;
using LitJson;

[APItype.RequestingData]
public static class DBCreadMessageExt
{
	public static IEnumerator readMessage(this DatabaseManager dbm, Mailbox mailbox)
	{
		DBCreadMessage command = new DBCreadMessage(dbm, mailbox);
		dbm.commandQueue.push(command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;
	}
}

public class DBCreadMessage : DBCommandBase
{
	private Mailbox mailbox;

	public DBCreadMessage(DatabaseManager dbm, Mailbox mailbox) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "MessageAction/readMessage";
		apiDebugCode = "RDMS";
		this.mailbox = mailbox;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess && result.data.Contains("messages"))
			mailbox.parseMail(result.data["messages"]);
		executing = Status.completed;
	}
}

/*
 * Fetches the gift messages and hands them to the given mailbox to parse. This happens only when
 * the reply succeeds and carries a gifts key. The extension queues the command and polls until it
 * completes, and shows nothing on failure.
 */
using System.Collections;
using LitJson;

[APItype.RequestingData]
public static class DBCreadGiftExt
{
	public static IEnumerator readGift(this DatabaseManager dbm, Mailbox mailbox)
	{
		DBCreadGift command = new DBCreadGift(dbm, mailbox);
		dbm.commandQueue.push(command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;
	}
}

public class DBCreadGift : DBCommandBase
{
	private Mailbox mailbox;

	public DBCreadGift(DatabaseManager dbm, Mailbox mailbox) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "MessageAction/readGift";
		apiDebugCode = "RDGF";
		this.mailbox = mailbox;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess && result.data.Contains("gifts"))
			mailbox.parseGift(result.data["gifts"]);
		executing = Status.completed;
	}
}

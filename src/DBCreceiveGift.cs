using System.Collections;
using LitJson;

[APItype.InformServerWithACK]
public static class DBCreceiveGiftExt
{
	/// <summary>
	/// Claims the gift of a mail on the server; the caller then adds the items to the tribe.
	/// </summary>
	public static IEnumerator receiveGift(this DatabaseManager dbm, int mailID)
	{
		return dbm.commandQueue.pushAndWait(new DBCreceiveGift(dbm, mailID), isSuccess => { });
	}
}

public class DBCreceiveGift : DBCommandBase
{
	public DBCreceiveGift(DatabaseManager dbm, int mailID) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "MessageAction/receiveGift";
		apiDebugCode = "RCGF";
		data["messageId"] = mailID;
	}
}

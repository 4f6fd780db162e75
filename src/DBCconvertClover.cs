using System.Collections;
using LitJson;

[APItype.InformServerWithACK]
public static class DBCconvertCloverExt
{
	/// <summary>
	/// Turns clover mails into clovers on the server; with payback, each sender gets one back.
	/// The caller adds the clovers and deletes the mails.
	/// </summary>
	public static IEnumerator convertClover(this DatabaseManager dbm, int[] mailIDs, bool payback)
	{
		return dbm.commandQueue.pushAndWait(new DBCconvertClover(dbm, mailIDs, payback), isSuccess => { });
	}
}

public class DBCconvertClover : DBCommandBase
{
	public DBCconvertClover(DatabaseManager dbm, int[] mailIDs, bool payback) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "MessageAction/convertClover";
		apiDebugCode = "CVCL";
		data["messageIds"] = JsonMapper.ToObject(JsonMapper.ToJson(mailIDs));
		data["payback"] = payback;
	}
}

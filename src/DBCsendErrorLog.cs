using LitJson;

public class DBCsendErrorLog : DBCommandBase
{
	public DBCsendErrorLog(DatabaseManager dbm, string errorLogString) : base(dbm)
	{
		priority = tribalOptPriority;

		targetAPI = "MessageAction/sendErrorLog";
		apiDebugCode = "SEROL";
		data["errorMsg"] = errorLogString;
	}
}

public static class DBCsendErrorLogExt
{
	/// <summary>
	/// Queues the upload and returns at once: it is called while an error message is being made.
	/// </summary>
	public static void sendErrorLog(this DatabaseManager dbm, string errorLogString)
	{
		dbm.commandQueue.push(new DBCsendErrorLog(dbm, errorLogString));
	}
}

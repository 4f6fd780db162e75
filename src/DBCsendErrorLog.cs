using LitJson;

public class DBCsendErrorLog : DBCommandBase
{
	public DBCsendErrorLog(DatabaseManager dbm, string errorLogString) : base(dbm)
	{
		// Priority 100 queues this error log upload ahead of ordinary requests.
		priority = 100;

		targetAPI = "MessageAction/sendErrorLog";
		apiDebugCode = "SEROL";
		data["errorMsg"] = errorLogString;
	}
}

/*
 * Queues a fire-and-forget request to PveAction/lookedOpCg from skipCurrentCutscene; the coroutine
 * yields once after pushing and never reads the reply.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBClookedOpCgExt
{
    public static IEnumerator skipCurrentCutscene(this DatabaseManager dbm)
    {
		DBClookedOpCg command = new DBClookedOpCg( dbm);
	    dbm.commandQueue.push(command);
	    yield return null;
    }
}

public class DBClookedOpCg : DBCommandBase
{
    public DBClookedOpCg(DatabaseManager dbm)
        : base(dbm)
    {
		priority = tribalOptPriority;
		targetAPI = "PveAction/lookedOpCg";
        apiDebugCode = "LOPC";
	}
}

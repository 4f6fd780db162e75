/*
 * Queues a request to PvpAction/buyPvpRankNum with no payload and resumes after one frame; the
 * caller never sees whether the server accepted it.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCbuyPvpRankNumberExt
{
    public static IEnumerator buyPvpRankNumber(this DatabaseManager dbm)
    {
		DBCbuyPvpRankNumber command = new DBCbuyPvpRankNumber( dbm);
		dbm.commandQueue.push( command);
		yield return null;
	}
}

public class DBCbuyPvpRankNumber : DBCommandBase
{
	public DBCbuyPvpRankNumber( DatabaseManager dbm) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/buyPvpRankNum";
		apiDebugCode = "BPRK";
	}
}

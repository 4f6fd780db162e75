/*
 * Queues a fire-and-forget request to PvpAction/pvpFriendCost from spendFPforVsFriend, with no
 * payload; the caller resumes after one frame and sees no result.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCpvpFriendCostExt
{
    public static IEnumerator spendFPforVsFriend(this DatabaseManager dbm)
    {
		DBCpvpFriendCost command = new DBCpvpFriendCost( dbm);
		dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCpvpFriendCost : DBCommandBase
{
    public DBCpvpFriendCost(DatabaseManager dbm) : base(dbm)
    {
		priority = tribalOptPriority;
		targetAPI = "PvpAction/pvpFriendCost";
		apiDebugCode = "PCFC";
	}
}

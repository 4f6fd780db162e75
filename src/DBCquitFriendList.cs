/*
 * Queues a request to PvpAction/quitFriendList with no payload; the extension yields one frame
 * after pushing and never observes the outcome.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCquitFriendListExt
{
    public static IEnumerator quitFriendList(this DatabaseManager dbm)
    {
		DBCquitFriendList command = new DBCquitFriendList( dbm);
		dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCquitFriendList : DBCommandBase
{
    public DBCquitFriendList(DatabaseManager dbm) : base(dbm)
    {
		priority = tribalOptPriority;

		targetAPI = "PvpAction/quitFriendList";
        apiDebugCode = "PQFL";
	}
}

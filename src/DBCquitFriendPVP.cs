/*
 * Queues a request to PvpAction/quitFriendPvp with no payload and resumes after one frame, without
 * waiting for or checking the server's reply.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCquitFriendPVPExt 
{
    public static IEnumerator quitFriendPvP(this DatabaseManager dbm)
    {
        DBCquitFriendPVP command = new DBCquitFriendPVP(dbm);
        dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCquitFriendPVP : DBCommandBase
{
    public DBCquitFriendPVP(DatabaseManager dbm)
        : base(dbm)
    {
		priority = tribalOptPriority;

		targetAPI = "PvpAction/quitFriendPvp";
        apiDebugCode = "PQFP";
    }
}

/*
 * Queues a fire-and-forget report of a friend match's outcome, with the match id and result
 * integer nested under a pvpSet object; the caller gets no completion signal or error.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCendFriendPVPExt 
{
    public static IEnumerator endFriendPvP(this DatabaseManager dbm, long pvpID, int result)
    {
        DBCendFriendPVP command = new DBCendFriendPVP(dbm, pvpID, result);
        dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCendFriendPVP : DBCommandBase
{
    public DBCendFriendPVP(DatabaseManager dbm, long pvpID, int result)
        : base(dbm)
    {
		priority = tribalOptPriority;

		targetAPI = "PvpAction/endFriendPvp";
        apiDebugCode = "PEFP";

		data["pvpSet"] = new LitJson.JsonData();
		data["pvpSet"]["id"] = pvpID;
		data["pvpSet"]["result"] = result;
    }
}

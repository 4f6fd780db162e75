/*
 * Queues a request to PvpAction/buyPvpRaidNum with no payload and returns after one frame; the
 * extension neither waits for the command nor reports its outcome.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCbuyPvpRaidNumberExt
{
    public static IEnumerator buyPvpRaidNumber(this DatabaseManager dbm)
    {
        DBCbuyPvpRaidNumber command = new DBCbuyPvpRaidNumber(dbm);
        dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCbuyPvpRaidNumber : DBCommandBase
{
    public DBCbuyPvpRaidNumber(DatabaseManager dbm)
        : base(dbm)
    {
		priority = tribalOptPriority;
        targetAPI = "PvpAction/buyPvpRaidNum";
        apiDebugCode = "BPRD";
    }
}

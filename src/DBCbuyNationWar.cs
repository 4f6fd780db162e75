/*
 * Queues a request to PvpAction/buyNationWar with no payload and resumes after one frame; the
 * extension never waits for the command or reads its reply.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCbuyNationWarExt
{
    public static IEnumerator buyNationWar(this DatabaseManager dbm)
    {
        DBCbuyNationWar command = new DBCbuyNationWar(dbm);
        dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCbuyNationWar : DBCommandBase
{
    public DBCbuyNationWar(DatabaseManager dbm)
        : base(dbm)
    {
		priority = tribalOptPriority;
		targetAPI = "PvpAction/buyNationWar";
		apiDebugCode = "BNWM";
	}
}

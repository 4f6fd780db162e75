/*
 * Queues a request to PvpAction/quitCandidate with no payload; the extension resumes after one
 * frame and never sees whether it succeeded.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCquitPvpCandidateExt
{
    public static IEnumerator quitPvpCandidate(this DatabaseManager dbm)
    {
		DBCquitPvpCandidate command = new DBCquitPvpCandidate( dbm);
		dbm.commandQueue.push(command);
        yield return null;
    }
}

public class DBCquitPvpCandidate : DBCommandBase
{
    public DBCquitPvpCandidate(DatabaseManager dbm) : base(dbm)
    {
		priority = tribalOptPriority;

		targetAPI = "PvpAction/quitCandidate";
		apiDebugCode = "PQCD";
	}
}

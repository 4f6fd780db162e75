/*
 * Queues a fire-and-forget request to PveAction/quitPve; the extension yields one frame after
 * pushing and does not observe the reply or any error.
 */
using System.Collections;

[APItype.InformServerWithoutACK]
public static class DBCquitPVEExt
{
	public static IEnumerator quitPVE(this DatabaseManager dbm, int dinoID, float attDinoFinishHp)
	{
		DBCquitPVE command = new DBCquitPVE(dbm, dinoID, attDinoFinishHp);
		dbm.commandQueue.push( command);
		yield return null;
	}
}

public class DBCquitPVE : DBCommandBase
{
	public DBCquitPVE(DatabaseManager dbm, int dinoID, float attDinoFinishHp) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PveAction/quitPve";
		apiDebugCode = "QPVE";
	}
}

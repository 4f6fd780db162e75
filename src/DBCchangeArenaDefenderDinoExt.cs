/*
 * Queues a command that sets the tribe's arena defender dino; its result callback does nothing.
 */
using System.Collections;

[APItype.InformServerWithACK]
public static class DBCchangeArenaDefenderDinoExt
{
	public static IEnumerator changeArenaDefenderDino(this DatabaseManager dbm, int dinoId)
	{
		return dbm.commandQueue.pushAndWait(new DBCchangeArenaDino(dbm, dinoId, false), delegate { });
	}
}

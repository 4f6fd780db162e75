/*
 * Queues a command that sets the tribe's arena attacker dino; its result callback does nothing.
 */
using System.Collections;

[APItype.InformServerWithACK]
public static class DBCchangeArenaAttackerDinoExt
{
	public static IEnumerator changeArenaAttackerDino(this DatabaseManager dbm, int dinoId)
	{
		return dbm.commandQueue.pushAndWait(new DBCchangeArenaDino(dbm, dinoId, true), delegate { });
	}
}

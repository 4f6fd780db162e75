/*
 * Sends a request to PvpAction/quitPvp and waits until the queued command completes. A failed
 * request shows the server's error message in a confirm dialog and then calls
 * DatabaseManager.hardRestart; success simply ends the coroutine.
 */
using System.Collections;

[APItype.InformServerWithACK]
public static class DBQuitPVPExt
{
	public static IEnumerator quitPVP(this DatabaseManager dbm, int dinoID, float attDinoFinishHp)
	{
		DBCquitPVP command = new DBCquitPVP(dbm, dinoID, attDinoFinishHp);
		dbm.commandQueue.push( command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;

		if(!command.result.isSuccess) {
			yield return dbm.StartCoroutine(SystemDialog.confirmDialog(command.getErrorMessage(), string.Empty));
			DatabaseManager.hardRestart();
			yield break;
		}

		yield break;
	}
}

public class DBCquitPVP : DBCommandBase
{
	public DBCquitPVP(DatabaseManager dbm, int dinoID, float attDinoFinishHp) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/quitPvp";
		apiDebugCode = "PQUP";
	}
}

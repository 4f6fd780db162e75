/*
 * Fetches the current nation-war state and, on success, replaces dbm.nationWarStatus with a
 * NationWarDymanicInfoObject built from the NationWarDymanic field. The extension only waits for
 * completion; a failure leaves the old status and shows no dialog.
 */
using System.Collections;

[APItype.RequestingData]
public static class DBCreadNationWarStatusExt
{
	public static IEnumerator readNationWarStatus(this DatabaseManager dbm)
	{
		DBCreadNationWarStatus readNationWarStatus = new DBCreadNationWarStatus( dbm);
		dbm.commandQueue.push( readNationWarStatus);
		
		while(readNationWarStatus.executing != DBCommandBase.Status.completed)
			yield return null;
		
		yield break;
	}
}

public class DBCreadNationWarStatus : DBCommandBase
{
	
	public DBCreadNationWarStatus( DatabaseManager dbm) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/readNationWar";
		apiDebugCode = "RDNW";
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine( send());

		if(result.isSuccess) {
			dbm.nationWarStatus = new NationWarDymanicInfoObject(result.data["NationWarDymanic"]);
		}
		executing = Status.completed;
	}
}

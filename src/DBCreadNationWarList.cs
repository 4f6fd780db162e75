/*
 * Reads the three nation-war opponents for one station, or with refresh resets them, and stores
 * them in three parallel DatabaseManager lists with three slots per station. The constructor grows
 * those lists so the station's slots exist before the response arrives; execute then fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[APItype.RequestingData]
public static class DBCreadNationWarListExt
{
	public static IEnumerator readNationWarList(this DatabaseManager dbm, int station, bool refresh)
	{
		DBCreadNationWarList command = new DBCreadNationWarList(dbm, station, refresh);
		
		dbm.commandQueue.push( command);
		while(command.executing != DBCommandBase.Status.completed)
			yield return null;
		
		yield break;
	}
}

public class DBCreadNationWarList : DBCommandBase
{
	private int station;
	
	public DBCreadNationWarList( DatabaseManager dbm, int station, bool refresh) : base( dbm)
	{
		priority = tribalOptPriority;
		
		// Both paths share the debug code and payload; only the endpoint differs.
		if( refresh)
			targetAPI = "PvpAction/resetNationWarList";
		else
			targetAPI = "PvpAction/readNationWarList";
		apiDebugCode = "RNWL";
		
		this.station = station;
		data["point"] = station;

		// 리스트가 비어있을 경우도 있으므로 비울 수 있도록
		if(dbm.nationWarOpponentSummaries.Count < station*3)
			dbm.nationWarOpponentSummaries.AddRange( new PvPSetInfoObject[station*3 - dbm.nationWarOpponentSummaries.Count]);
		if(dbm.nationWarOpponentTribes.Count < station*3)
			dbm.nationWarOpponentTribes.AddRange( new TribalInfoObject[station*3 - dbm.nationWarOpponentTribes.Count]);
		if(dbm.nationWarOpponentGuildList.Count < station*3)
			dbm.nationWarOpponentGuildList.AddRange( new GuildSummaryInfoObject[station*3 - dbm.nationWarOpponentGuildList.Count]);
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine( send());

		if(result.isSuccess
			&& result.data.Contains("defMemberInfos")
			&& result.data.Contains("defTribals")) {
			for(int i=0; i<3; i++) {
				// Slots are counted from station 1: station 1 fills 0 to 2, station 2 fills 3 to
				// 5.
				int targetPos = station*3-3+i;
				dbm.nationWarOpponentSummaries[targetPos] = new PvPSetInfoObject(result.data["defMemberInfos"][i]);
				dbm.nationWarOpponentSummaries[targetPos].id = 0;
				dbm.nationWarOpponentSummaries[targetPos].pvpMode = PvPuiManager.PvpModeSet.nationWar;
				dbm.nationWarOpponentTribes[targetPos] = new TribalInfoObject(result.data["defTribals"][i]);
				// A null band summary yields an empty GuildSummaryInfoObject, so guild slots
				// filled here are never null.
				dbm.nationWarOpponentGuildList[targetPos] = (result.data["defBandSummarys"][i] != null)? new GuildSummaryInfoObject(result.data["defBandSummarys"][i]) : new GuildSummaryInfoObject();
			}
		}
		executing = Status.completed;
	}
}

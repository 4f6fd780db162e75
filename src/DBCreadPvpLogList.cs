/*
 * Downloads battle logs and splits three server lists, for raid, rank and arena, into attacker and
 * defender lists on DatabaseManager. The extension waits for completion without error handling, so
 * on failure the previous logs stay in place.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

[APItype.RequestingData]
public static class DBCreadPvpLogListExt
{
    public static IEnumerator readPvpLogList(this DatabaseManager dbm)
    {
        DBCreadPvpLogList command = new DBCreadPvpLogList( dbm);
        dbm.commandQueue.push(command);

        while(command.executing != DBCommandBase.Status.completed)
            yield return null;

        yield break;
    }
}

public class DBCreadPvpLogList : DBCommandBase
{
    public DBCreadPvpLogList(DatabaseManager dbm) : base(dbm)
    {
		priority = tribalOptPriority;
        targetAPI = "PvpAction/readPvpLog";
        apiDebugCode = "RDPL";
	}

    public override IEnumerator execute()
    {
        executing = Status.executing;

        yield return dbm.StartCoroutine(send());

        if (result.isSuccess)
		{
			// Both lists are cleared before refilling, so repeated reads never duplicate entries.
			dbm.pvpAttackerRaidLogs.Clear();
			dbm.pvpDefenderRaidLogs.Clear();
			for (int i=0; i<result.data["pvpRaidLogViewList"].Count; i++)
			{
				PvPlogSummaryInfoObject pvpLog = new PvPlogSummaryInfoObject(result.data["pvpRaidLogViewList"][i]);
				// Entries whose attackerID equals the local tribe's memberID count as attacks;
				// every other entry goes to the defender list.
				if (pvpLog.attackerID == dbm.tribeInfo.memberID)
				{
					dbm.pvpAttackerRaidLogs.Add(pvpLog);
				}
				else
				{
					dbm.pvpDefenderRaidLogs.Add(pvpLog);
				}
			}
			
			dbm.pvpAttackerRankLogs.Clear();
			dbm.pvpDefenderRankLogs.Clear();
			for (int i=0; i<result.data["pvpRankLogViewList"].Count; i++)
			{
				PvPlogSummaryInfoObject pvpLog = new PvPlogSummaryInfoObject(result.data["pvpRankLogViewList"][i]);
				if (pvpLog.attackerID == dbm.tribeInfo.memberID)
				{
					dbm.pvpAttackerRankLogs.Add(pvpLog);
				}
				else
				{
					dbm.pvpDefenderRankLogs.Add(pvpLog);
				}
			}

			dbm.dvdAttackerRankLogs.Clear();
			dbm.dvdDefenderRankLogs.Clear();
			// Arena entries use DvDlogSummaryInfoObject and fill the dvd lists, split by the same
			// attacker check.
			for (int i=0; i<result.data["arenaLogViewList"].Count; i++) {
				DvDlogSummaryInfoObject dvdLog = new DvDlogSummaryInfoObject(result.data["arenaLogViewList"][i]);
				if (dvdLog.attackerID == dbm.tribeInfo.memberID)
					dbm.dvdAttackerRankLogs.Add(dvdLog);
				else
					dbm.dvdDefenderRankLogs.Add(dvdLog);
			}
		}

        executing = Status.completed;
        yield break;
    }
}

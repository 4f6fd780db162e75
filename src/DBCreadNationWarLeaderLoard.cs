/*
 * Fetches the nation-war leaderboards and rebuilds one ranking list for each of stations 0 to 2.
 * The extension only waits for completion. On failure the lists keep their previous contents and
 * no dialog is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[APItype.RequestingData]
public static class DBCreadNationWarLeaderLoardExt
{
	public static IEnumerator getNationWarRankingList(this DatabaseManager dbm)
	{
		DBCreadNationWarLeaderLoard readLeaderBoard = new DBCreadNationWarLeaderLoard( dbm);
		dbm.commandQueue.push( readLeaderBoard);

		while(readLeaderBoard.executing != DBCommandBase.Status.completed)
			yield return null;

		yield break;
	}
}

public class DBCreadNationWarLeaderLoard : DBCommandBase
{
	public DBCreadNationWarLeaderLoard( DatabaseManager dbm) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/readNationWarLeaderLoard";
		apiDebugCode = "NWRB";
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine( send());

		if(result.isSuccess) {
			for(int station=0; station<3; station++) {
				dbm.nationWarRankingList[station].Clear();
				// Each list starts with an entry for the current user, built from userInfo with
				// zeros for the two numbers, ahead of the parsed server entries.
				dbm.nationWarRankingList[station].Add( new RankingInfoObject(0,0,new FriendInfoObject(dbm.userInfo)));
				dbm.nationWarRankingList[station].AddRange(parseRankingList(result.data["leaderboards"][station]));
			}
		}
		executing = Status.completed;
	}

	private List<RankingInfoObject> parseRankingList(LitJson.JsonData json)
	{
		List<RankingInfoObject> ret = new List<RankingInfoObject>();
		
		for (int i = 0; i < json.Count; ++i) {
			ret.Add (new RankingInfoObject(json[i]));
		}
		
		// Sorts ascending by standingsPoint, so 30, 10, 20 becomes 10, 20, 30.
		ret.Sort(delegate(RankingInfoObject x, RankingInfoObject y) {
			return x.standingsPoint.CompareTo(y.standingsPoint);
		});
		return ret;
	}
}

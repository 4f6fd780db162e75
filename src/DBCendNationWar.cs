/*
 * Reports the end of a nation-war station battle without waiting for a reply. The extension
 * gathers each listed dino's battle items from the local tribe. The command then packs the
 * station, skip flag, three member ids, three dino ids, three results and those item lists into
 * the request.
 */
using System.Collections;
using System.Collections.Generic;

[APItype.InformServerWithoutACK]
public static class DBCendNationWarExt
{
	public static IEnumerator endNationWar( this DatabaseManager dbm, int station, long[] memberIDs, int[] dinoIDs, int[] results, bool skip = false)
	{
		List<List<int>> itemIds = new List<List<int>>();
		// Item lists are added in dinoIDs order, one per matching tribe dino; an id with no match
		// adds nothing, so itemIds can be shorter than dinoIDs.
		for (int i = 0; i < dinoIDs.Length; i++)
		{
			for (int j = 0; j < dbm.tribeInfo.dinos.Count; j++)
			{
				if (dinoIDs[i] == dbm.tribeInfo.dinos[j].id)
				{
					List<int> tempList = new List<int>();
					tempList.AddRange(dbm.tribeInfo.dinos[j].battleItems);
					itemIds.Add(tempList);
				}
			}
		}
		
		DBCendNationWar command = new DBCendNationWar(dbm, station, skip, memberIDs, dinoIDs, results, itemIds);
		dbm.commandQueue.push( command);
		
		yield return null;
	}
}

public class DBCendNationWar : DBCommandBase
{
	public DBCendNationWar( DatabaseManager dbm, int station, bool skip, long[] memberIDs, int[] dinoIDs, int[] results, List<List<int>> battleItems) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/endNationWar";
		apiDebugCode = "NWED";
		
		data["skip"] = skip;
		data["point"] = station;
		data["memberIds"] = new LitJson.JsonData();
		data["dinoIds"] = new LitJson.JsonData();
		data["results"] = new LitJson.JsonData();
		// Only the first three entries of each array are sent, so each array must hold at least
		// three.
		for(int i=0; i<3; i++) {
			data["memberIds"].Add(memberIDs[i]);
			data["dinoIds"].Add(dinoIDs[i]);
			data["results"].Add(results[i]);
		}
		data["battleItems"] = LitJson.JsonMapper.ToObject( LitJson.JsonMapper.ToJson(battleItems));
    }
}

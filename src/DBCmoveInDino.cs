using System;
using System.Collections;

[APItype.InformServerWithACK]
public static class DBCmoveInDinoExt
{
	/// <summary>
	/// Homes a dino in a zoo (0: the arena) on the server.
	/// </summary>
	public static IEnumerator moveInDino(this DatabaseManager dbm, int dinoId, int zooId, Action<bool> isSuccess)
	{
		return dbm.commandQueue.pushAndWait(new DBCmoveInDino(dbm, dinoId, zooId), isSuccess);
	}
}

public class DBCmoveInDino : DBCommandBase
{
	public DBCmoveInDino(DatabaseManager dbm, int dinoId, int zooId) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "DinoAction/moveInDino";
		apiDebugCode = "MIDN";
		data["dinoId"] = dinoId;
		data["zooId"] = zooId;
	}
}

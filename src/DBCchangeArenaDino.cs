using System.Collections;

/// <summary>
/// Sets one of the tribe's arena dinos (attacker or defender) on the server, then in the tribe.
/// </summary>
public class DBCchangeArenaDino : DBCommandBase
{
	private int dinoId;
	private bool attacker;

	public DBCchangeArenaDino(DatabaseManager dbm, int dinoId, bool attacker) : base(dbm)
	{
		this.dinoId = dinoId;
		this.attacker = attacker;
		priority = tribalOptPriority;
		targetAPI = attacker ? "ArenaAction/changeArenaAttackerDino" : "ArenaAction/changeArenaDefenderDino";
		apiDebugCode = attacker ? "CAAD" : "CADD";
		data["dinoId"] = dinoId;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess) {
			if (attacker)
				dbm.tribeInfo.arenaAttackerDinoId = dinoId;
			else
				dbm.tribeInfo.arenaDefenderDinoId = dinoId;
		}
		executing = Status.completed;
	}
}

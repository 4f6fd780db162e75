using System;

/// <summary>
/// Tutorial state of the arena dino tasks 540 to 543: how the tribe can get its arena dino (a
/// dino of static id 501 to 900), and whether one stands in the arena.
/// </summary>
public class ArenaDinoTutor : MissionState
{
	public enum havingArenaDinoSituation { hasVoucher, hasArenaEgg, hasArenaDino }

	public havingArenaDinoSituation taskSituation;
	public bool isArenaDinoInZoo;

	public ArenaDinoTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		Func<ArenaDinoTutor, System.Collections.IEnumerator>[] lessons = { executor.arenaDinoTutor01, executor.arenaDinoTutor02, executor.arenaDinoTutor03, executor.arenaDinoTutor04 };
		tutorProcess = lessons[taskId - 540](this);
	}

	public override bool checkExecutable {
		get {
			TribalInfoObject tribe = dbManager.tribeInfo;
			if (tribe.dinos.Exists(x => x.staticDataID > 500 && x.staticDataID <= 900))
				taskSituation = havingArenaDinoSituation.hasArenaDino;
			else if (tribe.backpack.Exists(x => x.type - 2000 > 500 && x.type - 2000 <= 900))
				taskSituation = havingArenaDinoSituation.hasArenaEgg;
			else
				taskSituation = havingArenaDinoSituation.hasVoucher;
			isArenaDinoInZoo = executor.tribalManager.zooManager.ArenaZoo.dino != null;
			return base.checkExecutable;
		}
	}
}

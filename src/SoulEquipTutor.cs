/*
 * Binds task 509, 510 or 511 to its executor coroutine and assigns none for other ids. The
 * tutorial is enabled when tribal level reaches condition, a zoo holds a dino and the dino count
 * is below dinoLimit. condition also serves as the dino level bar. The first placed dino at or
 * above it, not discovering and with staticDataID up to 500, becomes targetZoo.
 */
using System;

public class SoulEquipTutor : MissionState
{
	public SoulEquipTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		if(taskId == 509)
			tutorProcess = executor.dinoFGTutor();
		else if(taskId == 510)
			tutorProcess = executor.dinoFGTradeTutor(this);
		else if(taskId == 511)
			tutorProcess = executor.soulEquipTutor(this);
	}
	public Zoo targetZoo { get; private set; }
	public override bool checkExecutable {
		get {
			if(isUIDialogShowing && !isDinoLevelingDialogShowing)
				return false;

			var zoos = executor.tribalManager.zooManager.zoos.FindAll(x=>x.dino != null);
			if(dbManager.tribeInfo.tribalLevel >= condition
				&& zoos.Count > 0 && dbManager.tribeInfo.dinos.Count < dbManager.tribeInfo.dinoLimit)
			{
				foreach(var x in zoos)
				{
					if(x.dino.level >= condition && x.dino.discoverId < 0 && x.dino.staticDataID <= 500)
					{
						targetZoo = x;
						return true;
					}
				}
			}
			targetZoo = null;
			return false;
		}
	}
}

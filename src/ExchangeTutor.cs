/// <summary>
/// Gates exchange tutorial tasks 517 to 519 and chooses a target zoo and dino for them. The
/// constructor binds the matching executor coroutine, and checkExecutable resets and refills both
/// targets on every evaluation. Tasks 518 and 519 wait for the previous task to finish. All three
/// need tribal level of at least condition and coin of twice smallExpDinoProvides.
/// </summary>
public class ExchangeTutor : MissionState
{	
	public const int TASK_ID_1 = 517;
	public const int TASK_ID_2 = 518;
	public const int TASK_ID_3 = 519;
	public ExchangeTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		if(taskId == TASK_ID_1)
			tutorProcess = executor.exchangeTutor01(this);
		else if(taskId == TASK_ID_2)
			tutorProcess = executor.exchangeTutor02(this);
		else if(taskId == TASK_ID_3)
			tutorProcess = executor.exchangeTutor03(this);
	}

	public DinoDynamicInfoObject targetDino { get; private set; }
	public Zoo targetZoo { get; private set; }

	public override bool checkExecutable {
		get {
			// Task 519 may start even while a UI dialog is open.
			if(isUIDialogShowing && taskId != TASK_ID_3)
				return false;

			if(taskId == TASK_ID_2 || taskId == TASK_ID_3)
			{
				var mission = dbManager.missionCenter.missions.Find(x=>x.taskID == taskId - 1);
				if(mission != null && !mission.finished)
					return false;
			}

			if(dbManager.tribeInfo.tribalLevel < condition)
				return false;

			if(dbManager.tribeInfo.coin < dbManager.smallExpDinoProvides * 2)
				return false;

			targetDino = null;
			targetZoo = null;
			if(taskId == TASK_ID_1 || taskId == TASK_ID_2)
			{
				if(taskId == TASK_ID_1)
				{
					// Task 517 also needs a backpack entry of type 1996 holding at least 20.
					var foodBox = dbManager.tribeInfo.backpack.Find(x=>x.type == 1996 && x.amount >= 20);
					if(foodBox == null)
						return false;
				}

				if(dbManager.tribeInfo.dinos.Count >= dbManager.tribeInfo.dinoLimit)
					return false;

				// The preferred pairing is an empty zoo plus an unplaced dino with starLevel 5 or
				// more that is not equipped, not in the HOC and not level locked. If either half
				// is missing, the search falls back to dinos already placed in zoos.
				targetZoo = executor.tribalManager.zooManager.zoos.Find(x=>x.dino == null);
				if(targetZoo != null)
				{
					targetDino = dbManager.tribeInfo.dinos.Find(x=>dbManager.dinoSettings[x.staticDataID].starLevel >= 5 && x.staticDataID <= 500
						&& x.dinoZooID < 0 && x.discoverId == -1 && !x.isEquipped && !x.isInHOC && !x.isLevelLocked());
				}
				if(targetZoo == null || targetDino == null)
					findZooAndDino();
			}
			else if(taskId == TASK_ID_3)
			{
				findZooAndDino();
			}

			return targetZoo != null && targetDino != null;
		}
	}

	/// <summary>
	/// Takes the first zoo whose placed dino is not discovering, has starLevel 5 or more, is not
	/// level locked and has staticDataID up to 500. It leaves both targets as they were when none
	/// matches, so a zoo found earlier can remain without a dino and the check fails.
	/// </summary>
	void findZooAndDino()
	{
		for(int i = 0; i < executor.tribalManager.zooManager.zoos.Count; ++i)
		{
			if(executor.tribalManager.zooManager.zoos[i].dino != null)
			{
				var d = executor.tribalManager.zooManager.zoos[i].dino.dynamicData;
				if(d.discoverId == -1 && dbManager.dinoSettings[d.staticDataID].starLevel >= 5
					&& !d.isLevelLocked() && d.staticDataID <= 500)
				{
					targetDino = d;
					targetZoo = executor.tribalManager.zooManager.zoos[i];
					break;
				}
			}
		}
	}
}

/// <summary>
/// Decides when the item-equipping tutorial for task 523 or 524 may run and which dino it targets.
/// The constructor binds the matching executor coroutine. checkExecutable refreshes targetDino,
/// freeSlot and hasItem as side effects. Task 524 waits until task 523 is finished. Both tasks need
/// tribal level of at least condition and a dino count below dinoLimit, and task 523 also needs
/// coin for two draws.
/// </summary>
public class EquipItemTutor : MissionState
{
	public const int TASK_ID_1 = 523;
	public const int TASK_ID_2 = 524;

	public EquipItemTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		if(taskId == TASK_ID_1)
			tutorProcess = executor.equipItemTutor01(this);
		else if(taskId == TASK_ID_2)
			tutorProcess = executor.equipItemTutor02(this);
	}

	public DinoDynamicInfoObject targetDino { get; private set; }
	public int freeSlot { get; private set; }
	public bool hasItem { get; private set; }

	public override bool checkExecutable {
		get {
			if(isUIDialogShowing)
				return false;

			if(taskId == TASK_ID_2)
			{
				// taskId - 1 maps 524 to 523. When no mission with that id exists, the check goes
				// on instead of blocking.
				var mission = dbManager.missionCenter.missions.Find(x=>x.taskID == taskId - 1);
				if(mission != null && !mission.finished)
					return false;
			}

			if(dbManager.tribeInfo.tribalLevel < condition)
				return false;

			if(dbManager.tribeInfo.dinos.Count >= dbManager.tribeInfo.dinoLimit)
				return false;
			
			//人物
			bool rst = false;
			targetDino = null;
			freeSlot = -1;
			for(int i = 0;i < dbManager.tribeInfo.dinos.Count;i++)
			{
				var x = dbManager.tribeInfo.dinos[i];
				// Only placed dinos (dinoZooID >= 0) that are not discovering and have
				// staticDataID up to 500 qualify. Among those with an empty battle slot, the
				// highest starLevel wins, and the strict comparison keeps the earliest on ties.
				if(x.dinoZooID >= 0 && x.discoverId == -1 && x.staticDataID <= 500)
				{
					int position = getEquippableItemPosition(x);
					if(position != -1)
					{
						if(targetDino == null
							|| dbManager.dinoSettings[x.staticDataID].starLevel > dbManager.dinoSettings[targetDino.staticDataID].starLevel)
						{
							targetDino = x;
							freeSlot = position;
						}
					}
				}
			}
			rst = (targetDino != null);

			if(taskId == TASK_ID_1)
			{
				DrawData target = null;
				foreach(var x in dbManager.drawSettings.Values)
				{
					if(x.resourceType == 1)
					{
						target = x;
						break;
					}
				}
				// The first draw setting with resourceType 1 sets the price. Example: a cost of
				// 100 requires at least 200 coin, and with no such setting the check fails.
				if(target == null || dbManager.tribeInfo.coin < target.cost * 2)
					rst = false;
			}

			if(taskId == TASK_ID_2)
			{
				// hasItem is refreshed only for task 524 and does not change the returned result.
				hasItem = false;
				foreach(var x in dbManager.tribeInfo.backpack)
				{
					//武器類
					if(3003 < x.type && x.type < 3510 && x.amount > 0)
					{
						hasItem = true;
						break;
					}
				}
			}
			return rst;
		}
	}

	/// <summary>
	/// Returns the index of the first battle item slot holding -1, or -1 when every slot is filled
	/// or the list is empty.
	/// </summary>
	public int getEquippableItemPosition(DinoDynamicInfoObject dino)
	{
		for(int i = 0;i < dino.battleItems.Count;i++)
		{
			if(dino.battleItems[i] == -1)
				return i;
		}
		return -1;
	}
}

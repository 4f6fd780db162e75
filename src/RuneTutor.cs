/// <summary>
/// Gates rune tutorial tasks 521 and 522 and picks the dino to receive a rune. Task 522 waits for
/// 521 to finish. Both use the arena newbie protection level limit instead of condition, and task
/// 521 also needs coin of at least runeCraftingCosts[1]. The backpack must hold an item of settings
/// type 100 at level 1 (two needed) for task 521, or level 2 (one needed) for task 522.
/// </summary>
public class RuneTutor : MissionState
{
	public const int TASK_ID_1 = 521;
	public const int TASK_ID_2 = 522;
	public RuneTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		if(taskId == TASK_ID_1)
			tutorProcess = executor.runeTutor01(this);
		else if(taskId == TASK_ID_2)
			tutorProcess = executor.runeTutor02(this);
	}

	public DinoDynamicInfoObject targetDino { get; private set; }	//to be leveled up

	public override bool checkExecutable {
		get {
			if(isUIDialogShowing)
				return false;

			if(taskId == TASK_ID_2)
			{
				var mission = dbManager.missionCenter.missions.Find(x=>x.taskID == taskId - 1);
				if(mission != null && !mission.finished)
					return false;
			}

			if(dbManager.tribeInfo.tribalLevel < dbManager.pvpArenaNewbieProtectionLevelLimit)
				return false;

			if(taskId == TASK_ID_1 && dbManager.tribeInfo.coin < dbManager.runeCraftingCosts[1])
				return false;

			//Rune
			ItemInfoObject selectedItem = null;
			for(int i = 0;i < dbManager.tribeInfo.backpack.Count;i++)
			{
				var x = dbManager.tribeInfo.backpack[i];
				if(!dbManager.itemSettings.ContainsKey(x.type))
					continue;
				
				// Only the first backpack entry with settings type 100 and the wanted level is
				// used. Its amount alone decides, and later entries are not checked.
				if(dbManager.itemSettings[x.type].type == 100)
				{
					if(dbManager.itemSettings[x.type].level == ((taskId == TASK_ID_1) ? 1 : 2))
					{
						selectedItem = x;
						break;
					}
				}
			}
			if(selectedItem != null)
			{
				if(selectedItem.amount >= ((taskId == TASK_ID_1) ? 2 : 1))
				{
					//人物
					targetDino = null;
					for(int i = 0;i < dbManager.tribeInfo.dinos.Count;i++)
					{
						var x = dbManager.tribeInfo.dinos[i];
						// This makes the same choice as equipping: a placed dino that is not
						// discovering, has staticDataID up to 500 and has an empty rune slot. The
						// highest starLevel wins, ties keep the earliest, and the slot index is
						// not stored.
						if(x.dinoZooID >= 0 && x.discoverId == -1 && x.staticDataID <= 500)
						{
							int position = getEquippableRunePosition(x);
							if(position != -1)
							{
								if(targetDino == null
									|| dbManager.dinoSettings[x.staticDataID].starLevel > dbManager.dinoSettings[targetDino.staticDataID].starLevel)
								{
									targetDino = x;
								}
							}
						}
					}
					if(targetDino != null)
					{
						return true;
					}
				}
			}	
			return false;
		}
	}

	/// <summary>
	/// Returns the index of the first runeID entry equal to -1, or -1 when none is free.
	/// </summary>
	public int getEquippableRunePosition(DinoDynamicInfoObject dino)
	{
		for(int i = 0;i < dino.runeID.Count;i++)
		{
			if(dino.runeID[i] == -1)
				return i;
		}
		return -1;
	}
}

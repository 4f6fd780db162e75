/*
 * Decides, each time checkExecutable is polled, whether a farmhouse or dino-feeding tutorial step
 * can run now and which guide to switch on. The getter first advances a three-state record of
 * whether a UI dialog is showing. It then picks the first hungry zoo dino and derives the food
 * type and the worker profession that food needs. For the feedDino task it only waits for the
 * harvestProduce tutorial. For the other tasks it checks the farmhouse residents, the running
 * produce jobs and the free working slots, then turns on either the enterHouse or the
 * catchNewPeople guide.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmhouseTutor : MissionState
{
	public SLGpeopleManager slgPeopleManager { get; private set; }
	private TribalManager tribalManager;
	private Farmhouse farmhouse;
	private const int WINDOW_CLOSED = 0;
	private const int WINDOW_OPENED = 1;
	private const int WINDOW_CLOSING = 2;
	/// <summary>
	/// Moves CLOSED → OPENED → CLOSING → CLOSED, one step per poll, so CLOSING holds for exactly
	/// one poll after a dialog goes away.
	/// </summary>
	private int windowState;
	public Zoo targetZoo { get; private set; }
	public bool isTargetWorking { get; private set; }
	public bool hasIdleWorkingArea { get; private set; } 

	private int houseType = 11;
	private bool hasTargetProfession;
	private bool isTargetWorkable;
	public People.Profession targetProfession = People.Profession.valueHolder;
	public DatabaseManager.ItemType foodType;
	public int checkTargetLabor = 525;
	public int receiveReward = 526;
	public int harvestProduce = 527;
	public int feedDino = 528;

	public bool isReceiveRewardFinished {
		get {
			return dbManager.missionCenter.isMissionTutorialFinished(receiveReward);
		}
	}

	public FarmhouseTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tribalManager = executor.tribalManager;
		farmhouse = tribalManager.houseManager.farmhouse;
		slgPeopleManager = tribalManager.GetComponent<SLGpeopleManager>();
		// Only receiveReward and feedDino get a tutorProcess here, so other task ids keep whatever
		// the base class set.
		if (taskId == receiveReward)
		{
			tutorProcess = nullTutor();
		}
		else if (taskId == feedDino)
		{
			tutorProcess = executor.feedDinoTutor(this);
		}
	}

	public override bool checkExecutable
	{
		get
		{
			// Example: a dialog shows (CLOSED→OPENED, return false), then closes (OPENED→CLOSING,
			// the newcomer check below can run), then the next poll resets it to CLOSED.
			if (windowState == WINDOW_CLOSED && isUIDialogShowing) {
				windowState = WINDOW_OPENED;
			} else if (windowState == WINDOW_OPENED && !isUIDialogShowing) {
				windowState = WINDOW_CLOSING;
			} else if (windowState == WINDOW_CLOSING) {
				windowState = WINDOW_CLOSED;
			}
			if (isUIDialogShowing) {
				return false;
			}
			targetZoo = null;
			foreach (Zoo zoo in executor.tribalManager.zooManager.zoos)
			{
				// Takes the first zoo whose dino has stamina under 180, a negative discoverId and
				// a staticDataID of 500 or less.
				if (zoo.dino != null && zoo.dino.stamina < 180f
					&& zoo.dino.discoverId < 0 && zoo.dino.staticDataID <= 500)
				{
					targetZoo = zoo;
					foodType = DinoFeedPanel.getDinoFoodType(targetZoo.dino.dinoZooType);
					targetProfession = dbManager.getProfesstionByFoodType(foodType);
					break;
				}
			}
			if (targetZoo == null) {
				return false;
			}
			if (taskId == feedDino) {
				return dbManager.missionCenter.isMissionTutorialFinished(harvestProduce);
			}
			checkTargetWorkable();
			checkIdleWorkingArea();
			if (!hasTargetProfession)
			{
				// No resident has the target profession, so a new villager is caught only if a
				// slot is free and the house has room.
				if (hasIdleWorkingArea && !isHouseFull())
				{
					executor.catchNewPeople.turnOn();
				}
				else
				{
					return false;
				}
			}
			else
			{
				checkTargetWorking();
				if (isTargetWorking)
				{
					executor.enterHouse.turnOn();
					return true;
				}
				else if (isTargetWorkable)
				{
					if (hasIdleWorkingArea)
					{
						executor.enterHouse.turnOn();
						return true;
					}
					return false;
				}
				else
				{
					if (isHouseFull())
					{
						return false;
					}
					executor.catchNewPeople.turnOn();
				}
			}
			
			// Runs only on the single CLOSING poll just after a dialog closed, while the newcomer
			// still shows a speech bubble.
			if (slgPeopleManager.newPeople != null && slgPeopleManager.newPeople.slgPeople.slgTalker.currentDialogBubble != null 
				&& windowState == WINDOW_CLOSING)
			{
				int vipSize = (slgPeopleManager.newPeople.slgPeople.aiCtrl.getCurrentAI() as AIenterTribe).vipSequenceSize;
				// A newcomer still in its VIP sequence with the wrong profession blocks the step.
				if (vipSize > 0 && slgPeopleManager.newPeople.data.profession != targetProfession)
				{
					return false;
				}
				if (!isHouseFull())
				{
					executor.catchNewPeople.turnOn();
				}
			}
			return true;
		}
	}

	private void checkTargetWorkable()
	{
		hasTargetProfession = false;
		isTargetWorkable = false;
		foreach (int peopleIdx in farmhouse.peopleInHouse)
		{
			if(targetProfession == tribalManager.peopleManager.people[peopleIdx].profession)
			{
				hasTargetProfession = true;
				if (tribalManager.peopleManager.people[peopleIdx].stamina > 0)
				{
					isTargetWorkable = true;
					break;
				}
			}
		}
	}

	private void checkTargetWorking() 
	{
		isTargetWorking = false;
		foreach (KeyValuePair<int, ProduceData> data in dbManager.tribeInfo.produceDataList)
		{
			// With houseType 11, keys 110 to 119 belong to the farmhouse.
			if (data.Key / 10 == houseType && targetProfession == tribalManager.peopleManager.people[data.Value.peopleID].profession)
			{
				isTargetWorking = true;
				break;
			}
		}
	}

	private void checkIdleWorkingArea() 
	{
		hasIdleWorkingArea = false;
		// Checks produce ids 111, 112 and 113, and counts one as idle if the tribe level unlocks
		// it and no produce job uses it.
		for (int i = 0; i < 3; i++)
		{
			int produceId = houseType * 10 + i + 1;
			ProduceSetting produceSetting = dbManager.produceSetting[produceId];
			if (produceSetting.tribalLv <= dbManager.tribeInfo.tribalLevel && !dbManager.tribeInfo.produceDataList.ContainsKey(produceId))
			{
				hasIdleWorkingArea = true;
				break;
			}
		}
	}

	private bool isHouseFull()
	{
		// Full only when the resident count equals livingAreaSize exactly.
		return farmhouse.peopleInHouse.Count == farmhouse.dynamicData.livingAreaSize;
	}
}

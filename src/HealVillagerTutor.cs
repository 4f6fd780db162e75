/*
 * Decides, for tutorial tasks 529 to 532, whether the heal-villager guide can run. The constructor
 * picks a tutor coroutine by task id. On each poll checkExecutable advances the dialog window
 * state and picks a hurt, idle villager from house type 10, 11 or 12. It then requires that the
 * previous task is finished, that there are enough coins and that a type 13 house exists. If that
 * house has residents, the getter sets the public progress flags the coroutines can read. If not,
 * it judges the newcomer on the poll just after a dialog closes.
 */
using System;
using UnityEngine;

public class HealVillagerTutor : MissionState
{
	public TribalManager tribalManager;
	public SLGpeopleManager slgPeopleManager;
	private const int WINDOW_CLOSED = 0;
	private const int WINDOW_OPENED = 1;
	private const int WINDOW_CLOSING = 2;
	/// <summary>
	/// Cycles CLOSED → OPENED → CLOSING → CLOSED, one step per poll. CLOSING lasts a single poll
	/// after a dialog closes.
	/// </summary>
	private int windowState;
	public bool isTask1Done;
	public bool isTask2Done;
	public bool isTask3Done;
	public bool isTask4Done;
	public bool hasProduceExp;
	public bool needHealVillager;
	public bool needNewPeople;
	public People targetPeople;
	public HouseDynamicInfoObject targetHouse;

	public const int TASK_ID_1 = 529;
	public const int TASK_ID_2 = 530;
	public const int TASK_ID_3 = 531;
	public const int TASK_ID_4 = 532;

	public HealVillagerTutor(MissionTutorialTutor executor, int taskID) : base(executor, taskID)
	{
		// Tasks 530 and 531 share the same coroutine.
		if (taskID == TASK_ID_1)
		{
			tutorProcess = executor.healVillagerTutor1(this);
		}
		else if (taskId == TASK_ID_2 || taskID == TASK_ID_3)
		{
			tutorProcess = executor.healVillagerTutor2(this);
		}
		else if (taskId == TASK_ID_4)
		{
			tutorProcess = executor.healVillagerTutor3(this);
		}
		tribalManager = executor.tribalManager;
		slgPeopleManager = tribalManager.GetComponent<SLGpeopleManager>();
	}

	public override bool checkExecutable
	{
		get 
		{
			if (windowState == WINDOW_CLOSED && isUIDialogShowing) 
			{
				windowState = WINDOW_OPENED;
			} 
			else if (windowState == WINDOW_OPENED && !isUIDialogShowing) 
			{
				windowState = WINDOW_CLOSING;
			} 
			else if (windowState == WINDOW_CLOSING) 
			{
				windowState = WINDOW_CLOSED;
			}
			if (isUIDialogShowing) 
			{
				return false;
			}
			// Picks the lowest-stamina villager who is hurt, not at zero, idle and living in house
			// type 10, 11 or 12. Each poll picks afresh.
			targetPeople = null;
			targetHouse = null;
			foreach(People people in dbManager.tribeInfo.people)
			{
				if(people.stamina < people.maxStamina && people.stamina > 0 && !people.isWorking)
				{
					HouseDynamicInfoObject housing = people.livedHouse;
					if(housing.type == 10
						|| housing.type == 11
						|| housing.type == 12)
					{
						if(targetPeople == null)
						{
							targetPeople = people;
							targetHouse = housing;
						} 
						// The scan stops as soon as the chosen target has a stamina of exactly 1.
						// Otherwise a lower stamina replaces it.
						if (targetPeople.stamina == 1)
						{
							break;
						}
						if (people.stamina < targetPeople.stamina)
						{
							targetPeople = people;
							targetHouse = housing;
						}
					}
				}
			}
			if (targetPeople == null) {
				return false;
			}
			if (this.taskId == TASK_ID_2 || taskId == TASK_ID_3 || taskId == TASK_ID_4) {
				// Tasks 530 to 532 wait for the task numbered one lower, for example 531 waits on
				// 530. If that mission is not found, nothing blocks.
				MissionDynamicInfoObject preMission = dbManager.missionCenter.missions.Find(x => x.taskID == this.taskId - 1);
				if (preMission != null && !preMission.finished) {
					return false;
				}
			}
			// The coins must cover the coinCost of produce setting 131.
			if(dbManager.tribeInfo.coin < dbManager.produceSetting[131].coinCost)
			{
				return false;
			}
			HouseDynamicInfoObject sterileBar = dbManager.tribeInfo.houses.Find(x => x.type == 13);
			// Without house type 13 there is nowhere to guide the player to.
			if(sterileBar == null)
			{
				return false;
			}
			// An occupied type 13 house ends the check with true for every task id but an unknown
			// one.
			if(sterileBar.peopleInHouse.Count > 0)
			{
				if(taskId == TASK_ID_1)
				{
					isTask1Done = true;
					return true;
				}
				foreach(People people in dbManager.tribeInfo.people)
				{
					if(people.livedHouse.type == 13)
					{
						if(people.stamina <= 0)
						{
							// This getter only ever sets these flags to true, never back to false.
							hasProduceExp = true;
							needHealVillager = true;
						}
						if(people.isWorking)
						{
							hasProduceExp = true;
						}
					}
				}
				if(taskId == TASK_ID_2)
				{
					return true;
				}
				if (taskId == TASK_ID_3)
				{
					isTask2Done = true;
					isTask3Done = true;
					return true;
				}
				if (taskId == TASK_ID_4)
				{
					return true;
				}
			}
			
			if(slgPeopleManager.newPeople == null)
			{
				return false;
			}
			// The newcomer is judged only on the single CLOSING poll, while it still shows a
			// speech bubble.
			if(slgPeopleManager.newPeople.slgPeople.slgTalker.currentDialogBubble != null 
				&& windowState == WINDOW_CLOSING)
			{
				
				var slgPeople = slgPeopleManager.newPeople.slgPeople;
				var people = slgPeopleManager.newPeople.data;
				int vipSize = (slgPeople.aiCtrl.getCurrentAI() as AIenterTribe).vipSequenceSize;
				// While the newcomer is still in its VIP sequence, only a beekeeper worker lets
				// the step run. Once the sequence is over, the step always runs and needNewPeople
				// records whether another villager is still needed.
				if( vipSize > 0)
				{
					if (people.type == People.Type.worker && people.profession == People.Profession.beekeeper)
					{
						return true;
					}
					else
					{
						return false;
					}
				} 
				else
				{
					if (people.type == People.Type.worker && people.profession == People.Profession.beekeeper) {
						needNewPeople = false;
					} else {
						needNewPeople = true;
					}
					return true;
				}
			}

			return false;
		}
	}
}

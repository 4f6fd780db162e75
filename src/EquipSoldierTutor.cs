/// <summary>
/// Tutorial state of the two soldier tasks: 533 brings a cub shielder into the barrack (house
/// type 10), 534 equips a soldier on the dino of a zoo.
/// </summary>
public class EquipSoldierTutor : MissionState
{
	public SLGpeopleManager slgPeopleManager;
	public bool isTask1Done;
	public bool isTask2Done;
	public bool needNewPeople;
	public bool needHealVillager;
	public Zoo zoo;

	public EquipSoldierTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		slgPeopleManager = executor.tribalManager.GetComponent<SLGpeopleManager>();
		tutorProcess = taskId == 533 ? executor.equipSoliderTutor1(this) : executor.equipSoliderTutor2(this);
	}

	// 병영에 사람이 있으면 1 끝, 공룡에 병사가 있으면 2 끝; 병영이 비면 새 사람을 기다림
	public override bool checkExecutable {
		get {
			if (!base.checkExecutable)
				return false;
			HouseDynamicInfoObject barrack = dbManager.tribeInfo.houses.Find(x => x.type == 10);
			zoo = executor.tribalManager.zooManager.zoos.Find(x => x.dino != null);
			isTask1Done = barrack != null && barrack.peopleInHouse.Count > 0;
			isTask2Done = dbManager.tribeInfo.dinos.Exists(x => x.equipPeopleIds.Exists(id => barrack != null && barrack.peopleInHouse.Contains(id)));
			needHealVillager = dbManager.tribeInfo.people.Exists(x => x.livedHouse == barrack && x.stamina <= 0);
			if (isTask1Done)
				return taskId == 533 || isTask2Done || zoo != null;
			Villager newcomer = slgPeopleManager.newPeople;
			if (taskId != 533 || newcomer == null)
				return false;
			needNewPeople = newcomer.data.profession != People.Profession.cubShielder;
			return true;
		}
	}
}

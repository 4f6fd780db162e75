/// <summary>
/// Tutorial state of task 537: repairing the first defence tower (house types 1 to 4).
/// </summary>
public class RepairTowerTutor : MissionState
{
	public HouseDynamicInfoObject targetTower;

	public RepairTowerTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.repairTowerTutor(this);
	}

	public override bool checkExecutable {
		get {
			targetTower = dbManager.tribeInfo.houses.Find(x => x.type >= 1 && x.type <= 4);
			return targetTower != null && base.checkExecutable;
		}
	}
}

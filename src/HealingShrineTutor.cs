/// <summary>
/// Offers the healing shrine tutorial when no dialog is open, the camera has stopped and tribal
/// level reaches condition. Some person must also have no stamina left and not already be healing.
/// </summary>
public class HealingShrineTutor : MissionState
{
	public HealingShrineTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.healingShrineTutor(this);
	}

	public override bool checkExecutable {
		get {
			if(isUIDialogShowing)
				return false;
			
			if(!executor.isCameraStop())		//camera deceleration not stop yet
				return false;

			if(dbManager.tribeInfo.tribalLevel < condition)
				return false;

			return dbManager.tribeInfo.people.Find(x=>x.stamina <= 0 && !dbManager.tribeInfo.isHealingSomeone(x.id)) != null;
		}
	}
}

/// <summary>
/// Enables the evolution-item tutorial once tribal level reaches condition, even while the dino
/// leveling dialog is open. It targets the first zoo whose dino has a positive evoID and a negative
/// discoverId, and clears targetZoo when none does.
/// </summary>
public class EvoItemMakeingTutor : MissionState
{
	public EvoItemMakeingTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.evoItemMakeingTutor(this);
	}
	public Zoo targetZoo { get; private set; }
	public override bool checkExecutable {
		get {
			if(isUIDialogShowing && !isDinoLevelingDialogShowing)
				return false;
			
			if(dbManager.tribeInfo.tribalLevel >= condition)
			{
				foreach(var x in executor.tribalManager.zooManager.zoos)
				{
					if(x.dino != null && x.dino.evoID > 0 && x.dino.discoverId < 0)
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

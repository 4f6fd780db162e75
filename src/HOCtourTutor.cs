/// <summary>
/// Allows the house-of-chiefs tour when no UI dialog is open, the house of chiefs is an HOCavatar,
/// plus is set and at least one dino passes the put-in-HOC filter.
/// </summary>
public class HOCtourTutor : MissionState
{
	HouseManager _houseManager;

	public HOCtourTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.hocTour(this);
	}

	public override bool checkExecutable {
		get {
			if(isUIDialogShowing)
				return false;
			var manager = getHouseManager();
			if(manager != null && manager.houseOfChiefs is HOCavatar && dbManager.tribeInfo.plus 
				&& hasAvailableDino())
				return true;
			
			return false;
		}
	}

	/// <summary>
	/// Caches the manager after the first successful lookup. While Managers is absent, the scene
	/// search repeats on every check.
	/// </summary>
	private HouseManager getHouseManager()
	{
		if(_houseManager == null)
		{
			var manager = UnityEngine.GameObject.Find("Managers");
			if(manager != null)
				_houseManager = manager.GetComponent<HouseManager>();
		}
		return _houseManager;
	}

	private bool hasAvailableDino()
	{
		//找到未上場又能放入collection的恐龍
		var filter = DinoFilter.filterForPutInHOC();
		foreach(var x in dbManager.tribeInfo.dinos)
		{
			if(filter.test(x))
				return true;		
		}
		return false;
	}
}

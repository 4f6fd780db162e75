/// <summary>
/// Tutorial state of the gathering camp tasks 535 and 536; the route depends on what the camp
/// (house type 12) already has.
/// </summary>
public class GatheringCampTutor : MissionState
{
	public enum Route { None, AlreadyWorking, HasWorkablePeople, DragPeopleToHouse }

	public Route startRoute;
	public bool isTutorContinuous;

	public GatheringCampTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = taskId == 535 ? executor.gatheringCampTutor01(this) : executor.gatheringCampTutor02(this);
	}

	// 생산(121~125)이 돌면 이미 일함, 캠프에 사람이 있으면 일 시킬 사람 있음, 새 사람이 오면 끌어 넣기
	public override bool checkExecutable {
		get {
			if (!base.checkExecutable)
				return false;
			startRoute = Route.None;
			for (int id = 121; id <= 125; id++)
				if (dbManager.tribeInfo.produceDataList.ContainsKey(id))
					startRoute = Route.AlreadyWorking;
			HouseDynamicInfoObject camp = dbManager.tribeInfo.houses.Find(x => x.type == 12);
			if (startRoute == Route.None && camp != null && camp.peopleInHouse.Count > 0)
				startRoute = Route.HasWorkablePeople;
			if (startRoute == Route.None && executor.tribalManager.GetComponent<SLGpeopleManager>().newPeople != null)
				startRoute = Route.DragPeopleToHouse;
			return startRoute != Route.None;
		}
	}
}

using System.Collections;

/// <summary>
/// One teaching task as a state of the mission FSM: the lesson it runs (tutorProcess) and when
/// it may start.
/// </summary>
public class MissionState
{
	public MissionTutorialTutor executor;
	public int taskId;
	public IEnumerator tutorProcess;
	public DatabaseManager dbManager;
	public int condition;

	public MissionState(MissionTutorialTutor executor, int taskId)
	{
		this.executor = executor;
		this.taskId = taskId;
		dbManager = DatabaseManager.getRuntime();
		MissionStaticInfoObject setting;
		if (dbManager.missionCenter.settings.TryGetValue(taskId, out setting))
			condition = setting.condition;
	}

	public bool isUIDialogShowing { get { return WindowManager.getRuntime().isShowing(); } }

	public IEnumerator nullTutor()
	{
		yield break;
	}

	// 창이 없고, 부족 레벨이 조건 이상이며, 앞 과제(목록에 있으면)가 끝났을 때
	public virtual bool checkExecutable {
		get {
			if (isUIDialogShowing || dbManager.tribeInfo.tribalLevel < condition)
				return false;
			MissionDynamicInfoObject pre = dbManager.missionCenter.missions.Find(x => x.taskID == taskId - 1);
			return pre == null || pre.finished;
		}
	}
}

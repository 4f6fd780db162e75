using System;
using System.Collections;

[APItype.InformServerWithACK]
public static class DBCcloseTeachingTaskExt
{
	/// <summary>
	/// Closes a teaching task on the server (which credits its rewards); the task is then
	/// finished. A refusal shows its dialog.
	/// </summary>
	public static IEnumerator closeTeachingTask(this DatabaseManager dbm, int taskId)
	{
		return dbm.commandQueue.pushAndWait(new DBCcloseTeachingTask(dbm, taskId), delegate { });
	}
}

public class DBCcloseTeachingTask : DBCommandBase
{
	private int taskId;

	public DBCcloseTeachingTask(DatabaseManager dbm, int taskId) : base(dbm)
	{
		this.taskId = taskId;
		priority = tribalOptPriority;
		targetAPI = "MissionAction/closeTeachingTask";
		apiDebugCode = "CLTT";
		data["taskId"] = taskId;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess) {
			MissionDynamicInfoObject mission = dbm.missionCenter.missions.Find(x => x.taskID == taskId);
			if (mission != null)
				mission.finished = true;
			dbm.missionCenter.updateMissionProgress();
		}
		executing = Status.completed;
	}
}

using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's missions. Their progress is counted on the server; updateMissionProgress marks
/// it changed, so that whoever shows the missions reads it again.
/// </summary>
public class MissionCenter
{
	public enum MissionGroup { limitedConsumeSoulgem }

	public bool progressChanged;
	public List<MissionDynamicInfoObject> missions = new List<MissionDynamicInfoObject>();
	public Dictionary<int, MissionStaticInfoObject> settings = new Dictionary<int, MissionStaticInfoObject>();

	public void updateMissionProgress()
	{
		progressChanged = true;
	}

	public void updateMissionProgress(MissionGroup group, int amount)
	{
		updateMissionProgress();
	}

	// 로그인 응답의 미션과 미션 설정
	public void read(JsonData missionList, JsonData missionSettings)
	{
		missions.Clear();
		foreach (JsonData mission in missionList)
			missions.Add(new MissionDynamicInfoObject(mission));
		settings.Clear();
		foreach (string id in missionSettings.Keys)
			settings[int.Parse(id)] = new MissionStaticInfoObject(missionSettings[id]);
	}

	public bool isMissionTutorialFinished(int taskId)
	{
		MissionDynamicInfoObject mission = missions.Find(x => x.taskID == taskId);
		return mission != null && mission.finished;
	}

	// 족장의 집 공사 단계(groupSort > 0)의 미션이 모두 끝남
	public bool isHOCconstructionCompleted()
	{
		foreach (MissionDynamicInfoObject mission in missions)
			if (!mission.finished && settings.ContainsKey(mission.taskID) && settings[mission.taskID].groupSort > 0)
				return false;
		return true;
	}
}

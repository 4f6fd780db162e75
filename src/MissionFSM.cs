/*
 * AddAllMissions turns unfinished missions into tutorial states, keeping the mission list's order,
 * and starts run on the executor. run checks the states in that order and plays the first
 * executable lesson to its end. It then drops that state and repeats until none are left.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the lessons of the server's unfinished teaching tasks, one at a time: each frame the
/// first state that is executable runs its lesson to the end on the executor.
/// </summary>
public class MissionFSM
{
	private MissionTutorialTutor executor;
	private List<MissionState> states = new List<MissionState>();

	public MissionFSM(MissionTutorialTutor executor)
	{
		this.executor = executor;
	}

	public void AddAllMissions()
	{
		MissionCenter center = DatabaseManager.getRuntime().missionCenter;
		foreach (MissionDynamicInfoObject mission in center.missions) {
			// Finished missions are skipped, and so is any task id create has no state for.
			MissionState state = mission.finished ? null : create(mission.taskID, center);
			if (state != null)
				states.Add(state);
		}
		executor.StartCoroutine(run(center));
	}

	public MissionState getMissionByTaskID(int id)
	{
		return states.Find(x => x.taskId == id);
	}

	private MissionState create(int id, MissionCenter center)
	{
		MissionStaticInfoObject setting;
		// A construction step (groupSort above 0) becomes a construction state before the switch,
		// so it wins even over an id listed below.
		if (center.settings.TryGetValue(id, out setting) && setting.groupSort > 0)
			return new HOCcontructionMission(executor, id);
		switch (id) {
		case 501: return new MissionState(executor, id) { tutorProcess = executor.raidTutor() };
		case 502: return new MissionState(executor, id) { tutorProcess = executor.reportTutor() };
		case 503: return new MissionState(executor, id) { tutorProcess = executor.rankTutor() };
		case 504: return new MissionState(executor, id) { tutorProcess = executor.rankingTutor() };
		case 526: case 528: return new FarmhouseTutor(executor, id);
		case HealVillagerTutor.TASK_ID_1: case HealVillagerTutor.TASK_ID_2: case HealVillagerTutor.TASK_ID_3: case HealVillagerTutor.TASK_ID_4: return new HealVillagerTutor(executor, id);
		case 533: case 534: return new EquipSoldierTutor(executor, id);
		case 535: case 536: return new GatheringCampTutor(executor, id);
		case 537: return new RepairTowerTutor(executor, id);
		case 540: case 541: case 542: case 543: return new ArenaDinoTutor(executor, id);
		case 544: return new SoulBoneTutor(executor, id);
		case 545: return new ArenaMarketTutor(executor, id);
		}
		return null;
	}

	// 끝난(다른 수업이 닫은) 과제는 매번 빠짐; 새로 지은 마을이 시작된 다음 프레임부터
	private IEnumerator run(MissionCenter center)
	{
		while (states.Count > 0) {
			yield return null;
			states.RemoveAll(x => center.isMissionTutorialFinished(x.taskId));
			// Find stops at the first true result, so the checkExecutable getters of later states,
			// which may set fields, are not evaluated that frame.
			MissionState next = states.Find(x => x.checkExecutable);
			if (next != null) {
				yield return executor.StartCoroutine(next.tutorProcess);
				// Removed once its lesson ends, even if the server has not marked the task
				// finished. The loop ends when no state is left.
				states.Remove(next);
			}
		}
	}
}

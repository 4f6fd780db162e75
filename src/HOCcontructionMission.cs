/*
 * Starts the house-of-chiefs construction sequence once tribal level reaches condition or plus is
 * set. It runs only while construction is not yet completed.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 執行一次
/// </summary>
public class HOCcontructionMission : MissionState
{
	public HOCcontructionMission(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = bootup();
	}

	/// <summary>
	/// Runs mainSequence on the house component with this task's groupSort, so the sequence runs
	/// apart from this coroutine, which ends after one yield. Nothing starts when no Managers
	/// object is found.
	/// </summary>
	public IEnumerator bootup()
	{
		var manager = UnityEngine.GameObject.Find("Managers");
		if(manager != null)
		{
			var hoc = manager.GetComponent<HouseManager>().houseOfChiefs as HOCconstruction;
			hoc.StartCoroutine(hoc.mainSequence(dbManager.missionCenter.settings[taskId].groupSort));
		}
		yield return null;
	}

	public override bool checkExecutable {
		get {
			if(dbManager.tribeInfo.tribalLevel >= condition || dbManager.tribeInfo.plus)
			{
				if(!dbManager.missionCenter.isHOCconstructionCompleted())
				{
					return true;
				}
			}
			return false;
		}
	}
}

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The chief's house while its construction mission is open: each material dragged onto the
/// building panel moves the construction on by one step.
/// </summary>
public class HOCconstruction : HouseOfChiefs
{
	public HOCbuildingPanel buildingPanel;
	[NonSerialized] public int progress;
	private bool paused;

	// 공사 단계 groupSort까지 패널을 보임
	public IEnumerator mainSequence(int groupSort)
	{
		buildingPanel.hocConstruction = this;
		buildingPanel.materials = new[] { Resources.Load<Sprite>("HOC/Material") };
		buildingPanel.gameObject.SetActive(true);
		// 재료 위에 놓을 곳, 오른쪽에 다음 버튼 (그림이 없어 부품이 한 점에 모임)
		buildingPanel.dragEndArea.transform.localPosition = Vector3.up * 3f;
		buildingPanel.nxtBtn.transform.localPosition = Vector3.right * 4f;
		buildingPanel.initialize();
		while (progress < groupSort) {
			paused = true;
			while (paused)
				yield return null;
			progress++;
		}
		buildingPanel.gameObject.SetActive(false);
		MissionCenter center = DatabaseManager.getRuntime().missionCenter;
		MissionDynamicInfoObject task = center.missions.Find(x => !x.finished && center.settings.ContainsKey(x.taskID) && center.settings[x.taskID].groupSort == groupSort);
		if (task != null)
			yield return StartCoroutine(DatabaseManager.getRuntime().closeTeachingTask(task.taskID));
	}

	public void unpauseAnimator(GameObject go)
	{
		paused = false;
	}
}

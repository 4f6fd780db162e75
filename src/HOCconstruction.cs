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
		buildingPanel.initialize();
		while (progress < groupSort) {
			paused = true;
			while (paused)
				yield return null;
			progress++;
		}
		buildingPanel.gameObject.SetActive(false);
	}

	public void unpauseAnimator(GameObject go)
	{
		paused = false;
	}
}

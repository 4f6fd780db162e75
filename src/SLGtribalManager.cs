using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The village's own play: the ghost fires left by attackers, each with its mark of fire and dirt
/// on the ground; tapping one collects them all.
/// </summary>
public class SLGtribalManager : MonoBehaviour
{
	private TribalManager tribalManager;

	public List<SLGBigGhostFire> ghostfires = new List<SLGBigGhostFire>();
	public List<SLGfireAndDirt> marks = new List<SLGfireAndDirt>();

	public void initialize(TribalManager tribalManager)
	{
		this.tribalManager = tribalManager;
		foreach (float x in tribalManager.tribe.ghostfires) {
			Vector3 position = new Vector3(x, tribalManager.ground);
			SLGBigGhostFire ghostfire = Instantiate(Resources.Load<SLGBigGhostFire>("SLG/BigGhostFire"), position, Quaternion.identity);
			UIEventListener.get(ghostfire.gameObject);
			ghostfire.initialize(2);
			ghostfires.Add(ghostfire);
			marks.Add(Instantiate(Resources.Load<SLGfireAndDirt>("SLG/FireAndDirt"), position, Quaternion.identity));
		}
	}

	// 각 유령불의 harvest가 다시 부르므로 목록을 먼저 비움
	public void harvestAllGhostfire(float x)
	{
		SLGBigGhostFire[] harvestedFires = ghostfires.ToArray();
		SLGfireAndDirt[] harvestedMarks = marks.ToArray();
		ghostfires.Clear();
		marks.Clear();
		tribalManager.tribe.ghostfires.Clear();
		foreach (SLGBigGhostFire ghostfire in harvestedFires)
			ghostfire.harvest(ghostfire.gameObject);
		foreach (SLGfireAndDirt mark in harvestedMarks)
			mark.harvest(mark.gameObject);
	}
}

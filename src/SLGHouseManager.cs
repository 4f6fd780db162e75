using UnityEngine;

/// <summary>
/// The village's houses in the village's own play.
/// </summary>
public class SLGHouseManager : MonoBehaviour
{
	private TribalManager tribalManager;

	public void initialize(TribalManager tribalManager)
	{
		this.tribalManager = tribalManager;
	}
}

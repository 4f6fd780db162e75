using UnityEngine;

/// <summary>
/// The effect a battle item makes when used; it knows what it hits.
/// </summary>
public class BattleItemCreatEffect : MonoBehaviour
{
	public Transform hitTarget;

	public void setHitTarget(Transform target)
	{
		hitTarget = target;
	}
}

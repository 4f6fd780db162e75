using System.Collections;
using UnityEngine;

/// <summary>
/// Flies a used pickup's small copy to its tally once startMove is set, then removes it.
/// </summary>
public class MoveToIteamEffect : MonoBehaviour
{
	public Transform target;
	public bool startMove = false;
	public float time = 0.5f;

	IEnumerator Start()
	{
		while (!startMove)
			yield return null;
		yield return AnimationManager.smoothMove(transform, target.position, transform.localScale, time, 0.5f);
		Destroy(gameObject);
	}
}

/*
 * On each touch start of this object, briefly grows the target to 1.1 times its resting scale,
 * then brings it back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Makes a building bounce when the pointer touches it.
/// </summary>
public class HouseBumper : MonoBehaviour
{
	private Transform target;
	private Vector3 scale;

	public void initialize(Transform target)
	{
		this.target = target;
		// Kept from initialize, so every bounce scales from and back to this size, even when
		// touches overlap.
		scale = target.localScale;
		UIEventListener.get(gameObject).OnTouchStartDelegateList += bump;
	}

	private void bump(GameObject go)
	{
		StartCoroutine(bounce());
	}

	IEnumerator bounce()
	{
		yield return StartCoroutine(AnimationManager.smoothMove(target, target.localPosition, scale * 1.1f, 0.1f, 0.5f));
		yield return StartCoroutine(AnimationManager.smoothMove(target, target.localPosition, scale, 0.1f, 0.5f));
	}
}

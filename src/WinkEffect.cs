using System.Collections;
using UnityEngine;

/// <summary>
/// Blinks the object's sprite: after delay seconds it turns off and on count times over time
/// seconds, ends hidden if asked, then calls back.
/// </summary>
public class WinkEffect : MonoBehaviour
{
	public void begin(float delay, int count, float time, bool hideAtEnd, VoidDelegate onEnd)
	{
		StartCoroutine(wink(delay, count, time, hideAtEnd, onEnd));
	}

	private IEnumerator wink(float delay, int count, float time, bool hideAtEnd, VoidDelegate onEnd)
	{
		SpriteRenderer render = GetComponent<SpriteRenderer>();
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < count * 2; i++) {
			render.enabled = !render.enabled;
			yield return new WaitForSeconds(time / (count * 2));
		}
		render.enabled = !hideAtEnd;
		onEnd(gameObject);
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the object's sprite out over time seconds, then calls back.
/// </summary>
public class UIFadeOutEffect : MonoBehaviour
{
	public float time = 0.5f;

	public void begin(VoidDelegate onEnd)
	{
		StartCoroutine(fade(onEnd));
	}

	private IEnumerator fade(VoidDelegate onEnd)
	{
		SpriteRenderer render = GetComponent<SpriteRenderer>();
		for (float timer = 0; timer < time; timer += Time.deltaTime) {
			if (render != null)
				render.color = new Color(render.color.r, render.color.g, render.color.b, 1 - timer / time);
			yield return null;
		}
		onEnd(gameObject);
	}
}

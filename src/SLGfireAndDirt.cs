/*
 * Fades this sprite out over about one second once harvest is called, then destroys the object.
 * The dying flag turns repeated calls into no-ops.
 */
using UnityEngine;
using System.Collections;

public class SLGfireAndDirt : MonoBehaviour {

	private SpriteRenderer spriteRender;
	private bool dying = false;

	// Use this for initialization
	void Start () {
		spriteRender = GetComponent<SpriteRenderer>();
	}

	public void harvest(GameObject go) {
		if (!dying) {
			dying = true;
			StartCoroutine("dyingAnim");
		}
	}

	IEnumerator dyingAnim() {
		float alpha = 1.0f;
		Color c = spriteRender.color;
		while (alpha > 0.0f) {
			c = spriteRender.color;
			c.a = alpha;
			spriteRender.color = c;
			alpha -= Time.deltaTime;
			yield return null;
		}
		// The loop exits as soon as alpha is zero or below, so alpha is forced to zero before
		// destroying.
		c.a = 0;
		spriteRender.color = c;
		Destroy(this.gameObject);
	}
}

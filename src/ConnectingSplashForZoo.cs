/*
 * A connecting splash that follows the main camera while shown and plays a looping skeleton
 * animation, ticked by hand each frame. initialize must be called first: it finds the child
 * renderer and leaves the splash hidden.
 */
using UnityEngine;
using System.Collections;

public class ConnectingSplashForZoo : MonoBehaviour {

	bool isHiding;
	Renderer sprite;
	SkeletonFixedAnimation sAnim;
	Coroutine splashAnim;

	public void initialize() {
		this.sprite = transform.Find("ConnectingSplash").GetComponent<Renderer>();
		this.sAnim = this.sprite.GetComponent<SkeletonFixedAnimation>();
		hide ();
	}

	private void Update() {
		if (!isHiding) {
			sAnim.Update(Time.deltaTime);
			trackCamera();
		}
	}

	private void trackCamera() {
		Vector3 pos = Camera.main.transform.position;
		// Places the splash 1.1 units from the camera on z.
		pos.z += 1.1f;
		transform.position = pos;
	}

	public void show(float delay = 0.1f) {
		if (isHiding) {
			isHiding = false;
			sAnim.state.SetAnimation(0, "animation", true);
			// The renderer turns on only after the delay. hide stops this coroutine, so a quick
			// hide leaves nothing visible.
			splashAnim = StartCoroutine(showSplashAnim(delay));
		}
	}

	System.Collections.IEnumerator showSplashAnim(float delay) {
		yield return new WaitForSeconds(delay);
		sprite.enabled = true;
	}


	public void hide() {
		if (!isHiding) {
			if(splashAnim != null)
			{
				StopCoroutine(splashAnim);
				splashAnim = null;
			}
			isHiding = true;
			sprite.enabled = false;
		}
	}
}
